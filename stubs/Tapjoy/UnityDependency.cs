// Stand-in for the Tapjoy ad SDK's engine bridge: the ad service itself is not rebuilt; the bridge
// keeps the engine functions it is given and the scenes it is told of.
using System;
using System.Collections.Generic;

namespace TapjoyUnity.Internal
{
    public abstract class TapjoyRuntimeCallbacks
    {
        public virtual string GetFyberUserId()
        {
            return null;
        }
    }

    public static class UnityDependency
    {
        public static Func<int> sceneCount;
        public static Func<UnityCompat.SceneCompat> GetActiveScene;
        public static Func<int, UnityCompat.SceneCompat> GetSceneAt;
        public static Func<object, string> ToJson;

        public static UnityCompat.SceneCompat ActiveScene { get; private set; }
        public static List<UnityCompat.SceneCompat> LoadedScenes { get; } = new List<UnityCompat.SceneCompat>();

        public static void OnActiveSceneChanged(UnityCompat.SceneCompat oldScene, UnityCompat.SceneCompat newScene)
        {
            ActiveScene = newScene;
        }

        public static void OnSceneLoaded(UnityCompat.SceneCompat scene, int mode)
        {
            LoadedScenes.Add(scene);
        }

        public static void OnSceneUnloaded(UnityCompat.SceneCompat scene)
        {
            LoadedScenes.RemoveAll(loaded => loaded.path == scene.path);
        }
    }
}

namespace TapjoyUnity.Internal.UnityCompat
{
    public class SceneCompat
    {
        public readonly bool isValid;
        public readonly int buildIndex;
        public readonly string name;
        public readonly string path;

        public SceneCompat(object scene, bool isValid, int buildIndex, string name, string path)
        {
            this.isValid = isValid;
            this.buildIndex = buildIndex;
            this.name = name;
            this.path = path;
        }
    }
}
