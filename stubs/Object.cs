// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour), for building and running the game's scripts outside Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal string m_Name = "";
        internal bool m_Destroyed;

        public string name
        {
            get
            {
                Component c = this as Component;
                if (c != null && c.m_GameObject != null) return c.m_GameObject.m_Name;
                return m_Name;
            }
            set
            {
                Component c = this as Component;
                if (c != null && c.m_GameObject != null) c.m_GameObject.m_Name = value;
                else m_Name = value;
            }
        }

        internal static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.m_Destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (other != null && ReferenceEquals(o, null)) return false;
            return this == o;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original);
        }

        public static void Destroy(Object obj)
        {
            Runtime.Destroy(obj);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal RectTransform m_Transform;
        internal bool m_Active = true;
        internal bool m_Live;

        /// <summary>
        /// Any value is stored here, unlike Unity's layer property, which accepts only 0 to 31 and
        /// reports an error otherwise.
        /// </summary>
        public int layer;

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool live)
        {
            m_Name = name ?? "";
            // Every object gets a RectTransform here, so GetComponent<RectTransform>() finds one
            // even where Unity would have a plain Transform and return null.
            m_Transform = new RectTransform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            m_Live = live;
            if (live) Runtime.roots.Add(this);
        }

        public Transform transform { get { return m_Transform; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return m_Active; } }

        public bool activeInHierarchy { get { return m_Live && !m_Destroyed && ActiveChain; } }

        internal bool ActiveChain
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_Active) return false;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            // Changing the flag on a destroyed object passes silently here, whereas Unity throws
            // MissingReferenceException when a destroyed GameObject is used.
            if (m_Destroyed)
            {
                m_Active = value;
                return;
            }
            bool was = activeInHierarchy;
            m_Active = value;
            bool now = activeInHierarchy;
            if (!was && now) Runtime.Activate(this);
            else if (was && !now) Runtime.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent: " + componentType + " is not a component type that can be added");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(componentType)) return m_Transform;
            // [RequireComponent] and [DisallowMultipleComponent] on the type are not looked at,
            // unlike Unity, which adds required components first and refuses a second instance of
            // a disallowed one.
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (m_Live && !m_Destroyed)
            {
                Runtime.Register(c);
                Behaviour b = c as Behaviour;
                if (b != null && activeInHierarchy) Runtime.WakeUp(b);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && c is T) return (T)(object)c;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>(false);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            if (includeInactive || ActiveChain) CollectInChildren(this, includeInactive, found);
            return found.ToArray();
        }

        private static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> found)
        {
            foreach (Component c in go.m_Components)
            {
                if (!c.m_Destroyed && c is T) found.Add((T)(object)c);
            }
            foreach (Transform child in go.m_Transform.m_Children)
            {
                if (child.m_Destroyed) continue;
                if (includeInactive || child.m_GameObject.m_Active) CollectInChildren(child.m_GameObject, includeInactive, found);
            }
        }

        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            // Every non-destroyed component is tried, including ones that are not MonoBehaviours
            // and ones on an inactive object, whereas Unity sends messages only to MonoBehaviours
            // and not to inactive objects.
            foreach (Component c in m_Components.ToArray())
            {
                if (c.m_Destroyed) continue;
                MethodInfo m;
                object[] args;
                if (!FindMessageReceiver(c.GetType(), methodName, value, out m, out args)) continue;
                received = true;
                try
                {
                    m.Invoke(c, args);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e);
                }
            }
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        private static bool FindMessageReceiver(Type type, string methodName, object value, out MethodInfo method, out object[] args)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                MethodInfo noArgs = null;
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name != methodName || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1)
                    {
                        Type pt = ps[0].ParameterType;
                        if (value == null ? !pt.IsValueType : pt.IsInstanceOfType(value))
                        {
                            method = m;
                            args = new object[] { value };
                            return true;
                        }
                    }
                    else if (ps.Length == 0)
                    {
                        noArgs = m;
                    }
                }
                if (noArgs != null)
                {
                    method = noArgs;
                    args = null;
                    return true;
                }
            }
            method = null;
            args = null;
            return false;
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.IndexOf('/') >= 0)
            {
                string[] parts = name.TrimStart('/').Split('/');
                foreach (GameObject root in Runtime.roots.ToArray())
                {
                    if (root.activeInHierarchy && root.m_Name == parts[0])
                    {
                        GameObject found = WalkActive(root, parts, 1);
                        if (found != null) return found;
                    }
                }
                return null;
            }
            Queue<GameObject> queue = new Queue<GameObject>();
            foreach (GameObject root in Runtime.roots)
            {
                if (root.activeInHierarchy) queue.Enqueue(root);
            }
            while (queue.Count > 0)
            {
                GameObject go = queue.Dequeue();
                if (go.m_Name == name) return go;
                foreach (Transform child in go.m_Transform.m_Children)
                {
                    if (!child.m_Destroyed && child.m_GameObject.m_Active) queue.Enqueue(child.m_GameObject);
                }
            }
            return null;
        }

        private static GameObject WalkActive(GameObject go, string[] parts, int index)
        {
            if (index == parts.Length) return go;
            foreach (Transform child in go.m_Transform.m_Children)
            {
                if (child.m_Destroyed || !child.m_GameObject.m_Active || child.m_GameObject.m_Name != parts[index]) continue;
                GameObject found = WalkActive(child.m_GameObject, parts, index + 1);
                if (found != null) return found;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }

        public Transform transform { get { return m_GameObject == null ? null : m_GameObject.m_Transform; } }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        internal bool m_Awoken;
        internal bool m_EnableCalled;
        internal bool m_Started;

        internal bool IsActiveAndEnabled
        {
            get { return !m_Destroyed && m_GameObject != null && m_GameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: routine is null");
                return null;
            }
            if (m_Destroyed || m_GameObject == null || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine);
        }

        public void StopAllCoroutines()
        {
            Coroutines.StopAll(this);
        }
    }

    internal static class Runtime
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        private static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> messageCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        internal static void Register(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b != null) behaviours.Add(b);
        }

        internal static List<GameObject> Subtree(GameObject go)
        {
            List<GameObject> list = new List<GameObject>();
            AddSubtree(go, list);
            return list;
        }

        private static void AddSubtree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (!child.m_Destroyed) AddSubtree(child.m_GameObject, list);
            }
        }

        internal static void MakeLive(GameObject root)
        {
            foreach (GameObject go in Subtree(root))
            {
                go.m_Live = true;
                foreach (Component c in go.m_Components) Register(c);
            }
        }

        internal static void Activate(GameObject go)
        {
            foreach (GameObject o in Subtree(go))
            {
                if (!o.activeInHierarchy) continue;
                foreach (Component c in o.m_Components.ToArray())
                {
                    Behaviour b = c as Behaviour;
                    if (b != null) WakeUp(b);
                }
            }
        }

        internal static void WakeUp(Behaviour b)
        {
            if (b.m_Destroyed || !b.m_GameObject.activeInHierarchy) return;
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                Call(b, "Awake");
            }
            if (!b.m_EnableCalled && !b.m_Destroyed && b.m_GameObject.activeInHierarchy)
            {
                b.m_EnableCalled = true;
                Call(b, "OnEnable");
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (GameObject o in Subtree(go))
            {
                if (o.activeInHierarchy) continue;
                foreach (Component c in o.m_Components.ToArray())
                {
                    Behaviour b = c as Behaviour;
                    if (b == null) continue;
                    if (b.m_EnableCalled && !b.m_Destroyed)
                    {
                        b.m_EnableCalled = false;
                        Call(b, "OnDisable");
                    }
                    MonoBehaviour mb = b as MonoBehaviour;
                    if (mb != null && !o.activeInHierarchy) Coroutines.StopAll(mb);
                }
            }
        }

        internal static MethodInfo FindMessage(Type type, string name)
        {
            Dictionary<string, MethodInfo> byName;
            if (!messageCache.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo>();
                messageCache[type] = byName;
            }
            MethodInfo found;
            if (byName.TryGetValue(name, out found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
            {
                found = t.GetMethod(name, flags, null, Type.EmptyTypes, null);
                if (found != null) break;
            }
            byName[name] = found;
            return found;
        }

        internal static void Call(Behaviour b, string message)
        {
            MethodInfo m = FindMessage(b.GetType(), message);
            if (m == null) return;
            try
            {
                object result = m.Invoke(b, null);
                IEnumerator routine = result as IEnumerator;
                MonoBehaviour mb = b as MonoBehaviour;
                if (message == "Start" && routine != null && mb != null) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e);
            }
        }

        internal static void RunStarts()
        {
            List<Behaviour> due = new List<Behaviour>();
            foreach (Behaviour b in behaviours)
            {
                if (!b.m_Started && b.m_Awoken && b is MonoBehaviour && b.IsActiveAndEnabled) due.Add(b);
            }
            foreach (Behaviour b in due)
            {
                if (b.m_Started || !b.IsActiveAndEnabled) continue;
                b.m_Started = true;
                Call(b, "Start");
            }
        }

        internal static void RunUpdates()
        {
            List<Behaviour> due = new List<Behaviour>();
            foreach (Behaviour b in behaviours)
            {
                if (b.m_Started && b.IsActiveAndEnabled && FindMessage(b.GetType(), "Update") != null) due.Add(b);
            }
            foreach (Behaviour b in due)
            {
                if (b.IsActiveAndEnabled) Call(b, "Update");
            }
        }

        internal static void Destroy(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        internal static void RunDestroys()
        {
            int guard = 0;
            while (pendingDestroy.Count > 0 && guard++ < 1000)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
            behaviours.RemoveAll(b => b.m_Destroyed);
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                DestroyGameObject(go);
                return;
            }
            Component c = obj as Component;
            if (c == null)
            {
                obj.m_Destroyed = true;
                return;
            }
            if (c is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            Behaviour b = c as Behaviour;
            if (b != null)
            {
                if (b.m_EnableCalled)
                {
                    b.m_EnableCalled = false;
                    Call(b, "OnDisable");
                }
                if (b.m_Awoken) Call(b, "OnDestroy");
            }
            c.m_Destroyed = true;
            if (c.m_GameObject != null) c.m_GameObject.m_Components.Remove(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) Coroutines.StopAll(mb);
        }

        private static void DestroyGameObject(GameObject go)
        {
            List<GameObject> all = Subtree(go);
            foreach (GameObject o in all)
            {
                foreach (Component c in o.m_Components.ToArray())
                {
                    Behaviour b = c as Behaviour;
                    if (b != null && b.m_EnableCalled && !b.m_Destroyed)
                    {
                        b.m_EnableCalled = false;
                        Call(b, "OnDisable");
                    }
                }
            }
            foreach (GameObject o in all)
            {
                foreach (Component c in o.m_Components.ToArray())
                {
                    Behaviour b = c as Behaviour;
                    if (b != null && b.m_Awoken && !b.m_Destroyed) Call(b, "OnDestroy");
                }
            }
            foreach (GameObject o in all)
            {
                foreach (Component c in o.m_Components)
                {
                    c.m_Destroyed = true;
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null) Coroutines.StopAll(mb);
                }
                o.m_Destroyed = true;
            }
            Transform parent = go.m_Transform.m_Parent;
            if (parent != null) parent.m_Children.Remove(go.m_Transform);
            else roots.Remove(go);
        }

        internal static void Clear()
        {
            foreach (GameObject root in roots.ToArray())
            {
                foreach (GameObject o in Subtree(root))
                {
                    foreach (Component c in o.m_Components) c.m_Destroyed = true;
                    o.m_Destroyed = true;
                }
            }
            roots.Clear();
            behaviours.Clear();
            pendingDestroy.Clear();
        }
    }
}
