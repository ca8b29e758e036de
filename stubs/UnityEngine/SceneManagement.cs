// Plain stand-in for the Unity engine: scenes that the host registers as builders, loaded at the end of a frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        private static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        private static int pending = -1;
        private static Scene active;
        internal static bool loaded;
        internal static readonly List<GameObject> roots = new List<GameObject>();

        /// <summary>Adds a scene to the build order; build makes its objects.</summary>
        public static void Register(string name, Action build) => scenes.Add((name, build));

        public static void LoadScene(string sceneName) => pending = scenes.FindIndex(s => s.name == sceneName);

        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

        public static Scene GetActiveScene() => active;

        /// <summary>Every object of the scene goes and the pending scene is built.</summary>
        internal static void Apply()
        {
            if (pending < 0) return;
            active = new Scene { name = scenes[pending].name, buildIndex = pending };
            pending = -1;
            roots.Clear();
            EngineLoop.Clear();
            loaded = true;
            scenes[active.buildIndex].build();
        }
    }
}
