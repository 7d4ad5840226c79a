// Stand-in for Unity's UnityEngine.SceneManagement: scenes hold nothing here, loading one only changes the active scene's name.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        private readonly string m_Name;

        internal Scene(string name)
        {
            m_Name = name;
        }

        public string name { get { return m_Name ?? ""; } }

        public GameObject[] GetRootGameObjects()
        {
            return Runtime.roots.ToArray();
        }
    }

    public static class SceneManager
    {
        private static string activeScene = "";

        public static Scene GetActiveScene()
        {
            return new Scene(activeScene);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return new AsyncOperation((op, step) =>
            {
                if (step < 4)
                {
                    op.progress = step == 1 ? 0.3f : step == 2 ? 0.6f : 0.9f;
                    return;
                }
                op.progress = 1f;
                op.isDone = true;
                activeScene = sceneName;
                Console.WriteLine("load scene " + sceneName);
            });
        }

        internal static void Clear()
        {
            activeScene = "";
        }
    }
}
