// Stand-in for the Unity engine's UnityEngine.SceneManagement; scene loads are made by the host (the example or a test),
// which builds the scene's objects itself.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0
    }

    public struct Scene
    {
        private readonly int handle;

        internal Scene(int handle, int buildIndex, string name)
        {
            this.handle = handle;
            this.buildIndex = buildIndex;
            this.name = name;
        }

        public int buildIndex { get; }
        public string name { get; }
        public string path => handle == 0 ? string.Empty : "Assets/Scenes/" + name + ".unity";

        public bool IsValid() => handle != 0;
    }

    public static class SceneManager
    {
        private static readonly List<string> buildScenes = new List<string>();
        private static readonly List<Scene> loaded = new List<Scene>();
        private static int lastHandle;

        public static event UnityAction<Scene, Scene> activeSceneChanged;
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;

        public static int sceneCount => loaded.Count;

        public static Scene GetActiveScene() => loaded.Count > 0 ? loaded[0] : default;

        public static Scene GetSceneAt(int index) => loaded[index];

        /// <summary>
        /// Replaces the loaded scene: raises sceneUnloaded for the old one, then sceneLoaded and
        /// activeSceneChanged. A name gets its build index the first time it is loaded.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            if (!buildScenes.Contains(sceneName))
            {
                buildScenes.Add(sceneName);
            }
            var old = GetActiveScene();
            var scene = new Scene(++lastHandle, buildScenes.IndexOf(sceneName), sceneName);
            loaded.Clear();
            loaded.Add(scene);
            if (old.IsValid())
            {
                sceneUnloaded?.Invoke(old);
            }
            sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
            activeSceneChanged?.Invoke(old, scene);
        }

        internal static void Reset()
        {
            buildScenes.Clear();
            loaded.Clear();
            lastHandle = 0;
            // The event subscribers stay: like the scripts' static fields, which no reset clears,
            // they belong to the process and outlive its scenes.
        }
    }
}
