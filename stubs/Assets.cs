// Stand-in for Unity's asset types (Sprite, AudioClip, Material, TextAsset), for building and running the game's scripts outside Unity.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Vector2 size = new Vector2(100f, 100f);
    }

    public class AudioClip : Object
    {
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text ?? "";
        }

        public string text { get; private set; }
    }

    public class Material : Object
    {
        private Dictionary<string, Color> colors = new Dictionary<string, Color>();

        /// <summary>
        /// An unset color returns a fixed value here (grey for "_TintColor", else white), not the
        /// shader default as in Unity.
        /// </summary>
        public Color GetColor(string name)
        {
            Color c;
            if (colors.TryGetValue(name, out c)) return c;
            return name == "_TintColor" ? new Color(0.5f, 0.5f, 0.5f, 0.5f) : Color.white;
        }

        public void SetColor(string name, Color value)
        {
            colors[name] = value;
        }

        internal Material Copy()
        {
            Material m = new Material();
            m.m_Name = m_Name;
            m.colors = new Dictionary<string, Color>(colors);
            return m;
        }
    }
}
