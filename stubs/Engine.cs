// Stand-in for Unity's player loop and static services (Time, Input, Debug, Application, PlayerPrefs), for building and running the game's scripts outside Unity.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        internal static int frameCount;

        public static void Frame()
        {
            frameCount++;
            Time.Advance();
            Input.NextFrame();
            Runtime.RunStarts();
            Runtime.RunUpdates();
            Coroutines.Resume();
            DG.Tweening.DOTween.UpdateAll();
            AsyncOperation.AdvanceAll();
            Coroutines.ResumeEndOfFrame();
            Runtime.RunDestroys();
        }

        public static void Wait(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds * 60.0 - 1e-3);
            for (int i = 0; i < frames; i++) Frame();
        }

        public static void PressKey(KeyCode key)
        {
            Input.Press(key);
        }

        public static void Reset()
        {
            Runtime.Clear();
            Coroutines.Clear();
            DG.Tweening.DOTween.Clear();
            AsyncOperation.Clear();
            PlayerPrefs.DeleteAll();
            Input.Clear();
            Time.Clear();
            frameCount = 0;
            Application.isQuitting = false;
            SceneManagement.SceneManager.Clear();
            GMGSDK.Clear();
        }
    }

    public static class Time
    {
        private static double realTime;
        private static float scale = 1f;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get { return (float)realTime; } }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }

        /// <summary>
        /// Each frame counts exactly 1/60 second of unscaled time, and realtimeSinceStartup only
        /// sums those frames, whereas Unity uses the measured frame and clock time.
        /// </summary>
        internal static void Advance()
        {
            unscaledDeltaTime = Engine.FrameTime;
            deltaTime = Engine.FrameTime * scale;
            realTime += Engine.FrameTime;
        }

        internal static void Clear()
        {
            realTime = 0;
            scale = 1f;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
        }
    }

    public static class Application
    {
        public static bool isQuitting;

        /// <summary>
        /// Quit only raises isQuitting here, while Unity's player would close.
        /// </summary>
        public static void Quit()
        {
            isQuitting = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message == null ? "Null" : message.ToString());
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + (message == null ? "Null" : message.ToString()));
        }

        internal static void LogException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            string where = "";
            StackFrame[] frames = new StackTrace(e).GetFrames();
            if (frames != null)
            {
                foreach (StackFrame f in frames)
                {
                    MethodBase m = f.GetMethod();
                    if (m == null || m.DeclaringType == null) continue;
                    Assembly a = m.DeclaringType.Assembly;
                    if (a == typeof(object).Assembly || a == typeof(Debug).Assembly) continue;
                    string an = a.GetName().Name;
                    if (an.StartsWith("System", StringComparison.Ordinal)) continue;
                    where = " (in " + m.DeclaringType.Name + "." + m.Name + ")";
                    break;
                }
            }
            LogError(e.GetType().FullName + ": " + e.Message + where);
        }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public static class Input
    {
        private static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        private static HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        internal static void Press(KeyCode key)
        {
            pressed.Add(key);
        }

        /// <summary>
        /// Keys read as down only when sent through Engine.PressKey, and then for the whole next
        /// frame, whereas Unity reads real input devices.
        /// </summary>
        internal static void NextFrame()
        {
            down = pressed;
            pressed = new HashSet<KeyCode>();
        }

        internal static void Clear()
        {
            pressed.Clear();
            down.Clear();
        }
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static void SetInt(string key, int value) { values[key] = value; }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }

        public static float GetFloat(string key, float defaultValue)
        {
            object v;
            return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static void SetFloat(string key, float value) { values[key] = value; }

        public static string GetString(string key) { return GetString(key, ""); }

        public static string GetString(string key, string defaultValue)
        {
            object v;
            return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static void SetString(string key, string value) { values[key] = value ?? ""; }

        public static bool HasKey(string key) { return values.ContainsKey(key); }

        public static void DeleteAll() { values.Clear(); }

        /// <summary>
        /// Values live only in memory and Save writes nothing, unlike Unity, which keeps
        /// PlayerPrefs on disk.
        /// </summary>
        public static void Save() { }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute
    {
    }
}
