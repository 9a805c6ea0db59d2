// Stand-in for the publisher's SDK facade (CalsaLio.API.HApi): the calls the game makes, doing their
// work locally. The SDK's own screens (pause menu, loss screen, store, dev panel) are the user's side:
// the host (the example or a test) plays them through the members marked "user side".
using System.Collections.Generic;
using System.IO;
using CalsaLio.Config;
using UnityEngine;
using UnityEngine.Events;

namespace CalsaLio.API
{
    public static class HApi
    {
        public static class Gameplay
        {
            public static UnityAction<bool> OnGamePause;
            public static UnityAction OnGameContinue;

            private static AudioSource musicSource;
            private static readonly Dictionary<AudioClip, AudioSource> sfxSources = new Dictionary<AudioClip, AudioSource>();

            public static int GamesStarted { get; private set; }
            public static bool IsLost { get; private set; }

            public static void StartGame()
            {
                GamesStarted++;
                IsLost = false;
            }

            public static void LoseGame(string reason)
            {
                IsLost = true;
                Debug.Log("HApi: game lost" + (reason == null ? string.Empty : ": " + reason));
            }

            /// <summary>User side: the pause menu opens or closes.</summary>
            public static void SetPaused(bool paused)
            {
                OnGamePause?.Invoke(paused);
            }

            /// <summary>User side: "continue" picked on the loss screen.</summary>
            public static void PickContinue()
            {
                if (IsLost)
                {
                    IsLost = false;
                    OnGameContinue?.Invoke();
                }
            }

            public static AudioSource PlayMusic(AudioClip clip)
            {
                if (musicSource == null)
                {
                    musicSource = new GameObject("HApi Music").AddComponent<AudioSource>();
                }
                return Play(musicSource, clip);
            }

            public static AudioSource PlaySfx(AudioClip clip)
            {
                if (!sfxSources.TryGetValue(clip, out AudioSource source) || source == null)
                {
                    source = new GameObject("HApi Sfx " + clip.name).AddComponent<AudioSource>();
                    sfxSources[clip] = source;
                }
                return Play(source, clip);
            }

            private static AudioSource Play(AudioSource source, AudioClip clip)
            {
                source.clip = clip;
                source.Play();
                return source;
            }

            public static T GetCustomSave<T>() where T : new()
            {
                string path = GetSavePath<T>();
                return File.Exists(path) ? JsonUtility.FromJson<T>(File.ReadAllText(path)) : new T();
            }

            public static void SetCustomSave<T>(T save)
            {
                string path = GetSavePath<T>();
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, JsonUtility.ToJson(save));
            }

            private static string GetSavePath<T>()
            {
                return Path.Combine(Application.persistentDataPath, typeof(T).Name + ".json");
            }
        }

        public static class Economy
        {
            public static UnityAction<CustomizationID> OnCustomizationItemActivated;

            private static readonly Dictionary<string, string> activeItems = new Dictionary<string, string>();

            public static int SoftCurrency { get; private set; }

            public static void AddSoftCurrency(int amount)
            {
                SoftCurrency += amount;
            }

            public static string GetActiveCustomizationItemID(string category)
            {
                return activeItems.TryGetValue(category, out string item) ? item : null;
            }

            /// <summary>User side: an item picked in the store.</summary>
            public static void ActivateCustomizationItem(CustomizationID id)
            {
                activeItems[id.categoryID] = id.itemID;
                OnCustomizationItemActivated?.Invoke(id);
            }
        }

        public static class Utils
        {
            private static readonly List<AbstractConfig> configs = new List<AbstractConfig>();

            /// <summary>The SDK loads the game's config assets from its resources; the host hands them in.</summary>
            public static void RegisterConfig(AbstractConfig config)
            {
                configs.RemoveAll(c => c == null || c.GetType() == config.GetType());
                configs.Add(config);
            }

            public static T GetConfig<T>() where T : AbstractConfig
            {
                foreach (AbstractConfig config in configs)
                {
                    if (config is T found && found != null)
                    {
                        return found;
                    }
                }
                return null;
            }
        }

        public static class Development
        {
            private static readonly Dictionary<string, UnityAction> customActions = new Dictionary<string, UnityAction>();

            public static void AddCustomDevAction(string name, UnityAction action)
            {
                customActions[name] = action;
            }

            /// <summary>User side: the dev panel lists its buttons.</summary>
            public static IEnumerable<string> GetCustomDevActions()
            {
                return customActions.Keys;
            }

            /// <summary>User side: a dev panel button pressed.</summary>
            public static void InvokeCustomDevAction(string name)
            {
                customActions[name]?.Invoke();
            }
        }
    }
}
