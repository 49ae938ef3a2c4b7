// Stand-in for Unity's engine API: GameObject, a named, tagged, activatable holder of components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;    // set by Host.Prefab on a root: the hierarchy is outside the scene
        internal bool keptOnLoad; // DontDestroyOnLoad
        private bool m_Active = true;
        private readonly Transform m_Transform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            Host.objects.Add(this);
            m_Transform = (Transform)AddRaw(typeof(Transform));
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        /// <summary>
        /// This stub accepts any string as a tag. In Unity, setting a tag that is not defined in
        /// the tag manager is an error.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public bool activeSelf
        {
            get { return m_Active; }
        }

        public bool activeInHierarchy
        {
            get { return m_Active && (m_Transform.parent is null || m_Transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>The object's Camera (Unity's old shortcut property).</summary>
        public Camera camera
        {
            get { return GetComponent<Camera>(); }
        }

        public void SetActive(bool value)
        {
            m_Active = value;
            // Only activation calls into Host. Deactivation just clears the flag, so components
            // get no OnDisable here, unlike Unity, which calls it when an object goes inactive.
            if (value)
            {
                Host.AwakeTree(this);
            }
        }

        internal void SetActiveRaw(bool value)
        {
            m_Active = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        private Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponentOfType(required.m_Type0) is null)
                {
                    AddComponent(required.m_Type0);
                }
            }
            Component component = AddRaw(type);
            if (component is MonoBehaviour behaviour && activeInHierarchy && !Host.IsAsset(this))
            {
                Host.Awake(behaviour);
            }
            return component;
        }

        /// <summary>Creates and attaches the component, without required components or Awake.</summary>
        internal Component AddRaw(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.m_GameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Host.behaviours.Add(behaviour);
            }
            return component;
        }

        private Component GetComponentOfType(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        /// <summary>This object's and its descendants' components, depth-first; inactive objects are left out.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            if (activeInHierarchy)
            {
                Collect(this, found);
            }
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, List<T> found)
        {
            foreach (Component c in go.components)
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }
            foreach (Transform child in go.transform.children)
            {
                if (child.gameObject.activeSelf)
                {
                    Collect(child.gameObject, found);
                }
            }
        }

        /// <summary>Calls the named method, public or not, on each component that has it, passing
        /// value when the method takes one argument. Inactive objects get no message, as in Unity.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            foreach (Component c in components.ToArray())
            {
                if (!c.destroyed)
                {
                    Host.CallMessage(c, methodName, value);
                }
            }
        }

        /// <summary>As above, without an argument. A missing receiver is no error here, whatever
        /// the options say.</summary>
        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null);
        }

        /// <summary>
        /// A tag that no object carries gives null here, as does any undefined tag. In Unity,
        /// searching for a tag that is not defined in the tag manager throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] found = FindGameObjectsWithTag(tag);
            return found.Length > 0 ? found[0] : null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject go in Host.objects)
            {
                if (!go.destroyed && go.tag == tag && go.activeInHierarchy && !Host.IsAsset(go))
                {
                    found.Add(go);
                }
            }
            return found.ToArray();
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }
}
