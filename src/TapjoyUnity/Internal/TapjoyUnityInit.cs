using UnityEngine;
using UnityEngine.SceneManagement;
using TapjoyUnity;
using TapjoyUnity.Internal;
using TapjoyUnity.Internal.UnityCompat;

namespace TapjoyUnity.Internal
{
	public sealed class TapjoyUnityInit : MonoBehaviour
	{
		private static bool initialized = false;

		private void Awake()
		{
			if (initialized) return;
			initialized = true;

			// Install conditional-compilation API binding
#if UNITY_ANDROID
			ApiBindingAndroid.Install();
#elif UNITY_IOS
			ApiBindingIos.Install();
#endif

			// Scene hooks
			SceneManager.activeSceneChanged += (oldScene, newScene) =>
				UnityDependency.OnActiveSceneChanged(Wrap(oldScene), Wrap(newScene));

			SceneManager.sceneLoaded += (scene, mode) =>
				UnityDependency.OnSceneLoaded(Wrap(scene), (int)mode);

			SceneManager.sceneUnloaded += scene =>
				UnityDependency.OnSceneUnloaded(Wrap(scene));

			// Unity function bindings
			UnityDependency.sceneCount     = () => SceneManager.sceneCount;
			UnityDependency.GetActiveScene = () => Wrap(SceneManager.GetActiveScene());
			UnityDependency.GetSceneAt     = index => Wrap(SceneManager.GetSceneAt(index));
			UnityDependency.ToJson         = JsonUtility.ToJson;
		}

		private static SceneCompat Wrap(Scene scene) =>
			new SceneCompat(scene, scene.IsValid(), scene.buildIndex, scene.name, scene.path);
	}
}
