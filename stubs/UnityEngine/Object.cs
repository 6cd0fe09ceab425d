// Stand-in for the Unity engine (its objects, components and game objects), so that the game's
// scripts run outside Unity. It holds only what the scripts call and what the host (example/, tests/) needs.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            // A component passed here throws InvalidCastException; Unity destroys just that
            // component.
            Application.destroyed.Add((GameObject)obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            Component component = target as Component;
            GameObject owner = component != null ? component.gameObject : (GameObject)target;
            owner.kept = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = (GameObject)(Object)original;
            GameObject copy = new GameObject(source.name);
            // Fields are copied shallowly, so an array or list field is shared with the original;
            // Unity copies serialized fields.
            copy.components = source.components.Select(c => c.CopyTo(copy)).ToList();
            copy.SetActive(source.activeSelf);
            if (copy.activeInHierarchy)
            {
                Application.Send(copy, "Awake");
            }
            return (T)(Object)copy;
        }

        // (host) the components of type T on active objects, in the scene's order.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.scene.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component CopyTo(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    public class GameObject : Object
    {
        // The loaded scene's objects, kept ones included, in the order they were made.
        internal static List<GameObject> scene = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool kept;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<RectTransform>();
            scene.Add(this);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Only the flag changes: no OnEnable, OnDisable or first Awake is sent, unlike Unity.
            active = value;
        }

        // (host)
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        // Active objects only.
        public static GameObject Find(string name)
        {
            return scene.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }
    }

    public class Transform : Component
    {
        internal Transform parent;
        public Vector3 localScale = Vector3.one;
        public Vector3 position;

        public void SetParent(Transform newParent)
        {
            parent = newParent;
        }
    }

    // The game is all UI: every game object's transform is a RectTransform.
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
    }
}
