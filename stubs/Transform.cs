// Stand-in for Unity's Transform and RectTransform, for building and running the game's scripts outside Unity.
// Positions are plain offsets: the world position is the parent's position plus the local one.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        private Vector3 m_LocalPosition;
        private Vector3 m_LocalScale = Vector3.one;
        private Quaternion m_LocalRotation = Quaternion.identity;

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition; }
            set { m_LocalPosition = m_Parent == null ? value : value - m_Parent.position; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_LocalRotation.eulerAngles; }
            set { m_LocalRotation = Quaternion.Euler(value); }
        }

        public Transform parent
        {
            get { return m_Parent; }
        }

        public int childCount { get { return m_Children.Count; } }

        public Transform GetChild(int index)
        {
            return m_Children[index];
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (IsNull(parent)) parent = null;
            if (parent == m_Parent && !ReferenceEquals(parent, null)) return;
            if (ReferenceEquals(parent, null) && ReferenceEquals(m_Parent, null)) return;
            for (Transform t = parent; t != null; t = t.m_Parent)
            {
                if (ReferenceEquals(t, this))
                {
                    Debug.LogError("Cannot set the parent of '" + name + "' to itself or to one of its children");
                    return;
                }
            }
            GameObject go = m_GameObject;
            bool was = go.activeInHierarchy;
            Detach();
            m_Parent = parent;
            if (parent != null) parent.m_Children.Add(this);
            else if (go.m_Live && !go.m_Destroyed) Runtime.roots.Add(go);
            bool now = go.activeInHierarchy;
            if (!was && now) Runtime.Activate(go);
            else if (was && !now) Runtime.Deactivate(go);
        }

        internal void Detach()
        {
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            else Runtime.roots.Remove(m_GameObject);
            m_Parent = null;
        }

        public Transform Find(string n)
        {
            if (n == null) return null;
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.m_Children)
                {
                    if (!child.m_Destroyed && child.m_GameObject.m_Name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null) return null;
                current = next;
            }
            return current;
        }

        public int GetSiblingIndex()
        {
            if (m_Parent != null) return m_Parent.m_Children.IndexOf(this);
            int i = Runtime.roots.IndexOf(m_GameObject);
            return i < 0 ? 0 : i;
        }

        public void SetSiblingIndex(int index)
        {
            if (m_Parent != null)
            {
                List<Transform> list = m_Parent.m_Children;
                list.Remove(this);
                list.Insert(Mathf.Clamp(index, 0, list.Count), this);
            }
            else if (Runtime.roots.Remove(m_GameObject))
            {
                Runtime.roots.Insert(Mathf.Clamp(index, 0, Runtime.roots.Count), m_GameObject);
            }
        }

        public void Rotate(Vector3 eulers)
        {
            localEulerAngles = localEulerAngles + eulers;
        }
    }

    public class RectTransform : Transform
    {
        private Vector2 m_SizeDelta = new Vector2(100f, 100f);

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }
    }
}
