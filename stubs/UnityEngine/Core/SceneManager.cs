// Stand-in for UnityEngine.SceneManagement (engine not available here): scenes are built in code
// by builders the host registers. LoadScene takes effect at the end of the frame: the objects not
// kept by DontDestroyOnLoad go, the builder runs, then the new objects wake (Awake, OnEnable) as
// after a scene file is read.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static string active = "", pending;

        /// <summary>Host side: the builder that creates the objects of the scene of that name.</summary>
        public static void Register(string name, Action build) => builders[name] = build;

        public static void LoadScene(string sceneName) => pending = sceneName;

        public static Scene GetActiveScene() => new Scene { name = active };

        internal static void Clear()
        {
            active = "";
            pending = null;
        }

        internal static void Apply()
        {
            if (pending == null) return;
            string name = pending;
            pending = null;
            foreach (GameObject g in Engine.objects.ToArray())
            {
                if (!g.destroyed && g.transform.parentTransform is null && !g.kept) Engine.DestroyNow(g);
            }
            active = name;
            Engine.hold++;
            try
            {
                if (builders.TryGetValue(name, out Action build)) build();
                else Trace.Write("unknown scene " + name + ", loaded empty");
            }
            finally
            {
                Engine.hold--;
            }
            foreach (GameObject g in Engine.objects.ToArray())
            {
                if (g.transform.parentTransform is null) Engine.Sync(g);
            }
            Trace.Write("scene loaded " + name);
        }
    }
}
