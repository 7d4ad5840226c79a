// Stand-in for Unity's built-in components (audio, animator, renderers, colliders, camera, canvas), for building and running the game's scripts outside Unity.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        private float m_Volume = 1f;

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        /// <summary>
        /// Play and PlayOneShot do nothing here, while Unity plays the clip.
        /// </summary>
        public void Play()
        {
        }

        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    public class Animator : Behaviour
    {
        internal readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            return bools.TryGetValue(name, out value) && value;
        }
    }

    public class Renderer : Component
    {
        public Material[] materials = { new Material() };
        public int sortingOrder;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Collider : Component
    {
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Both conversions return the point unchanged, unlike Unity, which projects it through the
        /// camera.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return position;
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}
