// Stand-in for Unity's UI and event system, so that the game's scripts run outside Unity.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Text : Component
    {
        public string text;
    }

    // (host) onClick is wired by the scene.
    public class Button : Component
    {
        public System.Action onClick;
    }
}

namespace UnityEngine.EventSystems
{
    // (host) puts one touch into the next frame; a touch that ends over an active Button clicks it.
    public static class EventSystem
    {
        static List<Touch> next = new List<Touch>();

        public static void Touch(Vector2 position, TouchPhase phase)
        {
            next.Add(new Touch { position = position, phase = phase });
        }

        internal static void NextFrame()
        {
            Input.touches = next;
            next = new List<Touch>();
            foreach (Touch touch in Input.touches)
            {
                // Only the release must be on the button here; Unity also needs the press on it.
                UI.Button button = touch.phase == TouchPhase.Ended ? Physics2D.Under<UI.Button>(touch.position) : null;
                if (button != null)
                {
                    button.onClick();
                }
            }
        }
    }
}
