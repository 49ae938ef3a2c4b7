// Stand-in for Unity's engine API: Host is the stand-in's own static class (not Unity's) for the
// code that plays the engine's part: it keeps the scene, marks prefab assets, runs frames
// (Start, Update, due Invoke calls) and resets everything between runs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        // Every live GameObject and MonoBehaviour, in creation order (destroyed ones are
        // dropped lazily).
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        private static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
        private static readonly Dictionary<(Type, string), MethodInfo> noArgMethods = new Dictionary<(Type, string), MethodInfo>();

        private sealed class PendingInvoke
        {
            public MonoBehaviour behaviour;
            public string method;
            public double due;
        }

        /// <summary>Marks go, a root object, as a prefab asset, outside the scene: its hierarchy
        /// gets no Awake, Start, Update or Invoke, is not found by the Find calls and survives
        /// LoadLevel. Instantiate makes scene copies of it.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.isAsset = true;
            return go;
        }

        /// <summary>One frame: time moves on by seconds (game time by seconds * timeScale), Start
        /// runs on the behaviours that have not started, Update on the started ones (both only on
        /// enabled behaviours of objects active in the hierarchy), then the Invoke calls now due.</summary>
        public static void Frame(float seconds = 1f / 60f)
        {
            Time.Advance(seconds);
            behaviours.RemoveAll(b => b.destroyed);
            objects.RemoveAll(go => go.destroyed);
            MonoBehaviour[] snapshot = behaviours.ToArray();
            foreach (MonoBehaviour b in snapshot)
            {
                if (!b.started && Runs(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (MonoBehaviour b in snapshot)
            {
                if (b.started && Runs(b))
                {
                    Call(b, "Update");
                }
            }
            List<PendingInvoke> due = invokes.Where(i => i.due <= Time.s_Time).OrderBy(i => i.due).ToList();
            invokes.RemoveAll(i => i.due <= Time.s_Time);
            foreach (PendingInvoke i in due)
            {
                if (i.behaviour.destroyed || IsAsset(i.behaviour.gameObject))
                {
                    continue;
                }
                if (!Call(i.behaviour, i.method))
                {
                    Debug.LogError("Trying to Invoke method: " + i.behaviour.GetType().Name + "." + i.method + " couldn't be called.");
                }
            }
        }

        /// <summary>Destroys every object, scene and assets alike (OnDestroy runs as with
        /// Destroy), and puts time, the screen size, the quit request, the loaded level and the
        /// social platform back to how they start.</summary>
        public static void Reset()
        {
            while (objects.Exists(go => !go.destroyed))
            {
                foreach (GameObject go in objects.ToArray())
                {
                    Transform parent = go.transform.parent;
                    if (!go.destroyed && (parent is null || parent.gameObject.destroyed))
                    {
                        Destroy(go);
                    }
                }
            }
            objects.Clear();
            behaviours.Clear();
            invokes.Clear();
            Time.Reset();
            Screen.width = 960;
            Screen.height = 640;
            Application.Reset();
            Social.Active = null;
        }

        internal static bool IsAsset(GameObject go)
        {
            return go.transform.root.gameObject.isAsset;
        }

        private static bool Runs(MonoBehaviour b)
        {
            return !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy && !IsAsset(b.gameObject);
        }

        internal static void AddInvoke(MonoBehaviour behaviour, string method, float seconds)
        {
            invokes.Add(new PendingInvoke { behaviour = behaviour, method = method, due = Time.s_Time + seconds });
        }

        internal static void Awake(MonoBehaviour behaviour)
        {
            behaviour.awoken = true;
            Call(behaviour, "Awake");
        }

        /// <summary>Awake on the components that never awoke, in go and its descendants, if go is
        /// an active scene object.</summary>
        internal static void AwakeTree(GameObject go)
        {
            if (go.destroyed || !go.activeInHierarchy || IsAsset(go))
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour b && !b.awoken && !b.destroyed)
                {
                    Awake(b);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                AwakeTree(child.gameObject);
            }
        }

        /// <summary>Destroys at once: OnDestroy runs on the object's and its descendants'
        /// behaviours, the object leaves its parent, and it then equals null. A component is
        /// taken off its object.</summary>
        internal static void Destroy(Object obj)
        {
            if (obj is null || obj.destroying)
            {
                return;
            }
            if (obj is GameObject root)
            {
                List<GameObject> all = new List<GameObject>();
                CollectTree(root, all);
                foreach (GameObject go in all)
                {
                    go.destroying = true;
                    go.components.ForEach(c => c.destroying = true);
                }
                root.transform.Attach(null);
                foreach (GameObject go in all)
                {
                    foreach (Component c in go.components.ToArray())
                    {
                        if (c is MonoBehaviour b)
                        {
                            Call(b, "OnDestroy");
                        }
                    }
                }
                foreach (GameObject go in all)
                {
                    go.destroyed = true;
                    go.components.ForEach(c => c.destroyed = true);
                }
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component of GameObject is not allowed.");
            }
            else if (obj is Component component)
            {
                component.destroying = true;
                if (component is MonoBehaviour b)
                {
                    Call(b, "OnDestroy");
                }
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }
            else
            {
                obj.destroying = true;
                obj.destroyed = true;
            }
        }

        private static void CollectTree(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.transform.children)
            {
                CollectTree(child.gameObject, all);
            }
        }

        /// <summary>Calls the named method without arguments, if the target's type or a base type
        /// has one, public or not. Exceptions from it are not caught.</summary>
        internal static bool Call(object target, string name)
        {
            (Type, string) key = (target.GetType(), name);
            if (!noArgMethods.TryGetValue(key, out MethodInfo method))
            {
                method = FindMethods(key.Item1, name).FirstOrDefault(m => m.GetParameters().Length == 0);
                noArgMethods[key] = method;
            }
            method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
            return method != null;
        }

        /// <summary>SendMessage's call: the method with one argument, given value; or else the
        /// one without.</summary>
        internal static void CallMessage(object target, string name, object value)
        {
            MethodInfo none = null;
            MethodInfo one = null;
            foreach (MethodInfo m in FindMethods(target.GetType(), name))
            {
                ParameterInfo[] parameters = m.GetParameters();
                if (parameters.Length == 0 && none == null)
                {
                    none = m;
                }
                else if (parameters.Length == 1 && one == null && (value == null || parameters[0].ParameterType.IsInstanceOfType(value)))
                {
                    one = m;
                }
            }
            if (one != null && (value != null || none == null))
            {
                one.Invoke(target, BindingFlags.DoNotWrapExceptions, null, new[] { value }, null);
            }
            else if (none != null)
            {
                none.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }

        // The instance methods of that name on the type and its base types, most derived first.
        private static MethodInfo[] FindMethods(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo[] found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null; t = t.BaseType)
                {
                    const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                    list.AddRange(t.GetMethods(flags).Where(m => m.Name == name && !m.IsGenericMethodDefinition));
                }
                found = list.ToArray();
                methods[(type, name)] = found;
            }
            return found;
        }
    }
}
