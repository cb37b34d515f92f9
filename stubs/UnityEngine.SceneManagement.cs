// Plain stand-in for Unity's scene loading (namespace UnityEngine.SceneManagement). There are no scene files:
// the host registers, for each scene name, the code that builds it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static string pending;

        public static void AddScene(string sceneName, Action build) { builders[sceneName] = build; }

        // As in Unity, the scene changes at the end of the frame.
        public static void LoadScene(string sceneName)
        {
            if (!builders.ContainsKey(sceneName))
                throw new ArgumentException("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
            pending = sceneName;
        }

        internal static void LoadPending()
        {
            if (pending == null)
                return;
            string sceneName = pending;
            pending = null;
            foreach (GameObject g in Engine.objects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToList())
                Engine.DestroyNow(g);
            builders[sceneName]();
        }
    }
}
