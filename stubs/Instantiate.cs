// Stand-in for Unity's Object.Instantiate (deep copy of a hierarchy with its components), for building and running the game's scripts outside Unity.
// Every instance field of a component is copied; arrays, lists, dictionaries and [Serializable] class instances are
// copied as new ones; references to objects inside the copied hierarchy point at their copies, all others stay as they are.
// A renderer's materials are copied as new materials, as a renderer's own materials are in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Builds the copy in two passes, first every object and component with source-to-copy pairs in
    /// an identity map, then the component fields through that map, so references inside the
    /// hierarchy land on the copies; unlike Unity, the root copy keeps the source's name with no
    /// "(Clone)" suffix.
    /// </summary>
    internal static class Cloner
    {
        private sealed class Identity : IEqualityComparer<object>
        {
            public new bool Equals(object x, object y) { return ReferenceEquals(x, y); }
            public int GetHashCode(object o) { return RuntimeHelpers.GetHashCode(o); }
        }

        internal static Object Instantiate(Object original)
        {
            if (ReferenceEquals(original, null)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject go = original as GameObject;
            Component comp = original as Component;

            // An original that is neither a GameObject nor a Component leaves comp null, so
            // reading its m_GameObject throws, whereas Unity also clones other objects such as
            // ScriptableObjects.
            GameObject source = go ?? comp.m_GameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(new Identity());
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject clone = CloneObject(source, null, map, pairs);
            foreach (KeyValuePair<Component, Component> pair in pairs) CopyComponent(pair.Key, pair.Value, map);

            Runtime.roots.Add(clone);
            Runtime.MakeLive(clone);
            if (clone.activeInHierarchy) Runtime.Activate(clone);
            return go != null ? clone : (Object)map[comp];
        }

        private static GameObject CloneObject(GameObject source, GameObject parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject clone = new GameObject(source.m_Name, false);
            clone.m_Active = source.m_Active;
            clone.layer = source.layer;
            RectTransform st = source.m_Transform, ct = clone.m_Transform;
            ct.localPosition = st.localPosition;
            ct.localScale = st.localScale;
            ct.localRotation = st.localRotation;
            ct.sizeDelta = st.sizeDelta;
            map[source] = clone;
            map[st] = ct;
            foreach (Component c in source.m_Components)
            {
                if (c.m_Destroyed || c is Transform) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.m_GameObject = clone;
                clone.m_Components.Add(cc);
                map[c] = cc;
                pairs.Add(new KeyValuePair<Component, Component>(c, cc));
            }
            if (parent != null)
            {
                ct.m_Parent = parent.m_Transform;
                parent.m_Transform.m_Children.Add(ct);
            }
            foreach (Transform child in source.m_Transform.m_Children)
            {
                if (!child.m_Destroyed) CloneObject(child.m_GameObject, clone, map, pairs);
            }
            return clone;
        }

        internal static bool IsEngineBase(Type t)
        {
            return t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component)
                || t == typeof(Behaviour) || t == typeof(MonoBehaviour);
        }

        private static void CopyComponent(Component from, Component to, Dictionary<object, object> map)
        {
            CopyFields(from, to, from.GetType(), map);
            Renderer r = to as Renderer;
            if (r != null && r.materials != null)
            {
                for (int i = 0; i < r.materials.Length; i++)
                {
                    if (r.materials[i] != null) r.materials[i] = r.materials[i].Copy();
                }
            }
        }

        private static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; !IsEngineBase(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    // Private and [NonSerialized] fields are copied too, unlike Unity, which
                    // copies only serialized fields and leaves the rest at their initializer
                    // values.
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            Object uo = value as Object;
            if (!ReferenceEquals(uo, null))
            {
                object mapped;
                return map.TryGetValue(uo, out mapped) ? mapped : uo;
            }
            Type t = value.GetType();
            if (t.IsValueType || value is string || value is Delegate) return value;
            object done;
            if (map.TryGetValue(value, out done)) return done;

            Array array = value as Array;
            if (array != null)
            {
                if (array.Rank != 1) return value;
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                map[value] = copy;
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                map[value] = copy;
                foreach (object item in (IList)value) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(t, ((IDictionary)value).GetType().GetProperty("Comparer").GetValue(value));
                map[value] = copy;
                foreach (DictionaryEntry e in (IDictionary)value) copy[e.Key] = CopyValue(e.Value, map);
                return copy;
            }
            if (Serialization.IsSerializableClass(t))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(t);
                map[value] = copy;
                CopyFields(value, copy, t, map);
                return copy;
            }
            return value;
        }
    }
}
