// Stand-in for the Unity engine (the player loop, scenes, input, physics, audio, resources and maths),
// so that the game's scripts run outside Unity. It holds only what the scripts call and what the host needs.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Application
    {
        static List<string> sceneNames = new List<string>();
        static List<System.Action> builders = new List<System.Action>();
        static int levelToLoad = -1;
        internal static List<GameObject> destroyed = new List<GameObject>();

        // Set by the host.
        public static string persistentDataPath { get; set; }

        public static int loadedLevel { get; private set; }

        // (host)
        public static string loadedLevelName
        {
            get { return sceneNames[loadedLevel]; }
        }

        // (host) the build's scenes, in order: a name and what makes its objects.
        public static void AddScene(string name, System.Action builder)
        {
            sceneNames.Add(name);
            builders.Add(builder);
        }

        // Takes effect at the end of the frame.
        public static void LoadLevel(string name)
        {
            levelToLoad = sceneNames.IndexOf(name);
        }

        public static void LoadLevel(int index)
        {
            levelToLoad = index;
        }

        // (host) ends the run: every object goes, kept or not, and the scenes are forgotten.
        public static void Quit()
        {
            GameObject.scene.Clear();
            sceneNames.Clear();
            builders.Clear();
            destroyed.Clear();
            levelToLoad = -1;
        }

        // (host) one frame: the touch, Start on what has not started, Update, OnGUI, then what was destroyed or loaded.
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            EventSystems.EventSystem.NextFrame();
            MonoBehaviour[] behaviours = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.enabled && !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (string message in new[] { "Update", "OnGUI" })
            {
                foreach (MonoBehaviour behaviour in behaviours)
                {
                    if (behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                    {
                        Send(behaviour, message);
                    }
                }
            }
            GameObject.scene.RemoveAll(destroyed.Contains);
            destroyed.Clear();
            if (levelToLoad >= 0)
            {
                loadedLevel = levelToLoad;
                levelToLoad = -1;
                GameObject.scene.RemoveAll(o => !o.kept);
                int first = GameObject.scene.Count;
                builders[loadedLevel]();
                foreach (GameObject made in GameObject.scene.Skip(first).Where(o => o.activeInHierarchy).ToList())
                {
                    Send(made, "Awake");
                }
            }
        }

        internal static void Send(GameObject target, string message)
        {
            foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>())
            {
                Send(behaviour, message);
            }
        }

        static void Send(MonoBehaviour behaviour, string message)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
            {
                // Exceptions are not wrapped and end the frame and the run here, while Unity logs
                // a script's exception and goes on with the other scripts.
                method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum TouchPhase
    {
        Began,
        Ended
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        internal static List<Touch> touches = new List<Touch>();

        public static int touchCount
        {
            get { return touches.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }
    }

    public class Collider2D : Component
    {
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        // The topmost active object with a Collider2D whose rect holds origin.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            // direction is ignored here, unlike Unity, which casts along it; only the point is
            // tested against each object's rect.
            return new RaycastHit2D { collider = Under<Collider2D>(origin) };
        }

        // The topmost active object with a T whose rect (centre anchoredPosition, size sizeDelta) holds point.
        internal static T Under<T>(Vector2 point) where T : Component
        {
            GameObject hit = GameObject.scene.LastOrDefault(o =>
            {
                RectTransform rect = (RectTransform)o.transform;
                return o.activeInHierarchy && o.GetComponent<T>() != null
                    && Mathf.Abs(point.x - rect.anchoredPosition.x) <= rect.sizeDelta.x / 2
                    && Mathf.Abs(point.y - rect.anchoredPosition.y) <= rect.sizeDelta.y / 2;
            });
            return hit == null ? null : hit.GetComponent<T>();
        }
    }

    public class Camera : Component
    {
        // The scene's first active camera.
        public static Camera main
        {
            // Here the first camera on any active object, with no tag check, unlike Unity, which
            // returns the first enabled camera tagged MainCamera.
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(); }
        }
    }

    public class AudioSource : Component
    {
        // (host)
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // Here isPlaying stays true until Stop, with no clip to run out, unlike Unity, where
            // it turns false when a non-looping clip finishes.
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Sprite : Object
    {
    }

    public static class Resources
    {
        static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        // (host) a prefab is not in the scene.
        public static void AddPrefab(string name, GameObject prefab)
        {
            GameObject.scene.Remove(prefab);
            prefabs[name] = prefab;
        }

        // A Sprite when Resources/NAME.png stands beside the program, a prefab registered under that name, else null.
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(Sprite))
            {
                bool drawn = File.Exists(Path.Combine(System.AppContext.BaseDirectory, "Resources", path + ".png"));
                return drawn ? (T)(Object)new Sprite { name = path } : null;
            }
            GameObject prefab;
            prefabs.TryGetValue(path, out prefab);
            return prefab as T;
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        // max is left out.
        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }
    }

    public static class Mathf
    {
        public static float Ceil(float f)
        {
            return (float)System.Math.Ceiling(f);
        }

        public static int Abs(int value)
        {
            return System.Math.Abs(value);
        }

        public static float Abs(float f)
        {
            return System.Math.Abs(f);
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 one
        {
            get { return new Vector3(1, 1, 1); }
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public class HeaderAttribute : System.Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }
}
