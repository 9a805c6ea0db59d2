/*
 * Drives a headless run of the racing game and prints what happens in it. Main reads the run
 * length and seed, points the engine's persistent data at a fresh temporary directory, builds the
 * scene, hooks the game's events and then steps the engine one frame at a time. On each frame,
 * Play first sets the simulated user's input (timed store, pause and dev-panel actions,
 * loss-screen handling and the finger on the screen), then the engine advances, then Watch polls
 * what is on screen. Every simulated second a status line follows. The static fields hold the
 * scene and the current frame and time, shared by all of these steps.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using BravoVio.DuneRacer.Gameplay.Bots;
using BravoVio.DuneRacer.Gameplay.Currencies;
using BravoVio.DuneRacer.Output.Indicators;
using BravoVio.DuneRacer.Paths.Segments;
using BravoVio.DuneRacer.Saves;
using BravoVio.DuneRacer.Utilities;
using CalsaLio.API;
using TapjoyUnity;
using TapjoyUnity.Internal;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DuneRacer.Example
{
    /// <summary>
    /// The start: builds the scene, runs the engine's frame loop at 60 frames per second and plays as
    /// a user would, printing each event the game raises and a status line per simulated second.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Sets the step length, the total frame count, the status cadence and how At turns seconds
        /// into a frame number.
        /// </summary>
        private const int FramesPerSecond = 60;
        /// <summary>
        /// Indexed by a stored part's ConfigIndex, so 0, 1 and 2 map to these names.
        /// </summary>
        private static readonly string[] PartNames = { "hill", "ramp", "loop" };

        /// <summary>
        /// Set once in Main; every handler and status read goes through it.
        /// </summary>
        private static GameScene scene;
        /// <summary>
        /// Starts at 1 inside the loop, so At compares against 1-based frame numbers.
        /// </summary>
        private static int frame;
        private static float now;
        /// <summary>
        /// -1 means no loss screen is pending; otherwise it holds the time the loss was first seen.
        /// </summary>
        private static float lostAt = -1f;
        /// <summary>
        /// -1 means no resume tap is planned.
        /// </summary>
        private static float resumeTapAt = -1f;
        /// <summary>
        /// The push counters only cover the current second, because PrintStatus zeroes them.
        /// </summary>
        private static int deaths, lossScreens, groundPushes, airPushes;

        public static int Main(string[] args)
        {
            // A missing flag keeps the default, so a plain run lasts 120 s, which is 7200 frames.
            int seconds = Argument(args, "--seconds", 120);
            int seed = Argument(args, "--seed", 1);
            // Number formatting in the log then always uses '.' as the decimal separator.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            // The game's warnings go with the rest of the run's output.
            Console.SetError(Console.Out);

            // A fresh save of its own each run, so a seed always plays the same way and runs side by
            // side keep apart.
            var saveDirectory = Directory.CreateTempSubdirectory("DuneRacer.Example.").FullName;
            EngineHost.SetPersistentDataPath(saveDirectory);

            Console.WriteLine($"DuneRacer example: {seconds} s at {FramesPerSecond} fps, seed {seed}");
            scene = new GameScene(seed);
            // Handlers are attached before Start, so events raised while the game starts are
            // logged too.
            Subscribe();
            scene.Start();
            PrintSdkHooks();

            var watch = new Watch();
            // This first check only records baseline values, since Changed prints nothing for a
            // key it has not seen before.
            watch.Check();
            for (frame = 1; frame <= seconds * FramesPerSecond; frame++)
            {
                // Time of the frame about to run: frame 90 gives 1.5 s, and frame 1 gives 1/60 s,
                // not zero.
                now = frame / (float)FramesPerSecond;
                // Input is set before the engine steps, so the mouse state and store picks apply
                // to this same frame.
                Play();
                EngineHost.Frame(1f / FramesPerSecond);
                watch.Check();
                // True on frames 60, 120 and so on, which is once per simulated second.
                if (frame % FramesPerSecond == 0)
                {
                    PrintStatus();
                }
            }

            // The quit notice goes out before the save directory is removed.
            EngineHost.SendApplicationQuit();
            // Levels are zero-based in the game's values, so every printed level adds 1.
            Log($"run ends: level {scene.Level.Level + 1}, coins {HApi.Economy.SoftCurrency}, deaths {deaths}, loss screens {lossScreens}");
            Directory.Delete(saveDirectory, true);
            return 0;
        }

        #region The user

        /// <summary>
        /// What the user does at this moment: the SDK's screens (pause, loss, store, dev panel) and
        /// the finger on the screen.
        /// </summary>
        private static void Play()
        {
            // Each At call fires on exactly one frame: 0.2 s is frame 12 and 0.5 s is frame 30.
            At(0.2f, () => Focus(false));
            At(0.5f, () => Focus(true));
            // The save is printed right after pausing, to show what pausing wrote.
            At(30f, () => { Log("user pauses the game"); HApi.Gameplay.SetPaused(true); PrintSave("saved on pause"); });
            At(32f, () => { Log("user resumes the game"); HApi.Gameplay.SetPaused(false); });
            At(40f, () => PickItem(GameScene.SkinCategory, "neon"));
            At(41f, () => PickItem("Trails", "sparkle"));
            At(60f, () => { EngineHost.SetScreenSize(1080, 2340); Log("user's screen turns 1080x2340"); });
            At(100f, () => DevAction("Green screen"));

            // The lostAt guard records only the first frame of a loss, so the save is printed once
            // per loss and not every frame.
            if (HApi.Gameplay.IsLost && lostAt < 0f)
            {
                lostAt = now;
                PrintSave("saved on loss");
            }
            // One second after the loss, continue is picked. For a loss seen at 12.5 s, continue
            // comes at 13.5 s and the resume tap at 14.5 s.
            if (lostAt >= 0f && now - lostAt >= 1f)
            {
                lostAt = -1f;
                Log("user picks continue on the loss screen");
                HApi.Gameplay.PickContinue();
                resumeTapAt = now + 1f;
                // After the first loss the dev panel's "Always continue" spares the user the screen.
                if (lossScreens++ == 0)
                {
                    DevAction("Always continue");
                }
            }

            // Written every frame, so the button state always follows IsHolding.
            EngineHost.SetMouseButton(0, IsHolding());
        }

        /// <summary>
        /// A tap to start, then holding for 2.5 s and letting go for 1 s; on the loss screen the
        /// finger is off, and a tap resumes the level after a continue.
        /// </summary>
        private static bool IsHolding()
        {
            // While a loss is showing or a continue is pending, the finger stays off.
            if (HApi.Gameplay.IsLost || lostAt >= 0f)
            {
                return false;
            }
            if (resumeTapAt >= 0f)
            {
                // The tap lasts 0.1 s, about 6 frames; the plan is cleared at 0.2 s so the normal
                // hold cycle takes over again.
                bool tap = now >= resumeTapAt && now < resumeTapAt + 0.1f;
                if (now >= resumeTapAt + 0.2f)
                {
                    resumeTapAt = -1f;
                }
                return tap;
            }
            if (now < 2f)
            {
                // The opening tap is held from 1.0 s to 1.1 s, and the finger stays off until 2 s.
                return now >= 1f && now < 1.1f;
            }
            // Cycles every 3.5 s from the 2 s mark, held for the first 2.5 s. At now=4, 2 % 3.5 =
            // 2 holds; at now=5, 3 % 3.5 = 3 releases. The cycle runs on absolute time, so a
            // continue does not restart it.
            return (now - 2f) % 3.5f < 2.5f;
        }

        private static void At(float time, Action action)
        {
            // The match is exact, so an action timed past the run's end never fires; the 100 s dev
            // action needs --seconds of at least 100.
            if (frame == (int)Math.Round(time * FramesPerSecond))
            {
                action();
            }
        }

        private static void Focus(bool focus)
        {
            EngineHost.SendApplicationFocus(focus);
            Log($"app {(focus ? "gets" : "loses")} focus before the start: time scale {Time.timeScale:0.00}");
        }

        private static void PickItem(string category, string item)
        {
            Log($"user picks '{item}' in the store's '{category}' category");
            HApi.Economy.ActivateCustomizationItem(new CustomizationID(category, item));
            // When the skin has no sprite, the null-conditional prints an empty name.
            Log($"player skin '{scene.SkinSprite.sprite?.name}', colour {Hex(scene.SkinSprite.color)}");
        }

        private static void DevAction(string name)
        {
            Log($"dev panel [{string.Join(", ", HApi.Development.GetCustomDevActions())}]: user presses '{name}'");
            // The active count is taken before the action so the log can show the before and after
            // numbers.
            int shown = scene.Deactivables.Count(d => d.gameObject.activeSelf);
            HApi.Development.InvokeCustomDevAction(name);
            // Any name other than "Green screen" reports the always-continue flag instead.
            Log(name == "Green screen"
                ? $"green screen: backdrop objects shown {shown} -> {scene.Deactivables.Count(d => d.gameObject.activeSelf)}"
                : $"always continue: {scene.Customizing.AlwaysContinue}");
        }

        #endregion

        #region The game's events

        private static void Subscribe()
        {
            scene.Gameplay.OnGameStarted += () => Log("game started (HApi.StartGame)");
            // X is read when the event fires, so it gives the player's position at that moment.
            scene.LevelPrepare.OnLevelPrepared += () => Log($"level {scene.Level.Level + 1} prepared at x={X:0.0}");
            scene.CountDown.OnCountedDown += count => Log($"countdown {count}");
            scene.LevelBegin.OnLevelStarted += () => Log($"level {scene.Level.Level + 1} started at x={X:0.0}, length {scene.PathLevelController.GetLevelLength():0}");
            scene.LevelFinish.OnLevelFinished += (level, success) =>
                Log($"level {level + 1} finished {(success ? "with success" : "without success")} in place {scene.Bots.GetCurrentPosition()}, "
                    + $"track: {StoredParts(level)}");
            scene.LevelFinish.OnResultHidden += () => Log($"result hidden (level time {scene.PlayerTime.CalculateLevelDuration():0.0} s)");
            scene.Level.OnLevelUpdated += level => Log($"level updated to {level + 1}");
            scene.LevelContinue.OnLevelContinued += () => Log($"level continued at x={X:0.0}");
            scene.Landing.OnPerfectLanded += () => Log($"landed perfect at x={X:0.0}");
            scene.Landing.OnSimpleLanded += () => Log($"landed simple at x={X:0.0}");
            scene.Landing.OnCrashed += damage => Log($"landed with a crash at x={X:0.0}: damage {damage:0.00}");
            scene.Health.OnPlayerHealthUpdated += health => Log($"health {health:0}/{scene.Health.MaxHealth:0}");
            scene.Health.OnPlayerDied += () => { deaths++; Log($"player died at x={X:0.0}, y={scene.PlayerBody.position.y:0.0}"); };
            scene.Lava.OnTrolleyCrashed += position => Log($"player fell into the lava at x={position.x:0.0}");
            scene.CurrentPosition.OnPositionUpdated += (place, racers) => Log($"place {place}/{racers}");
            // Pushes happen nearly every frame, so they are only counted and shown per second in
            // the status line.
            scene.Movement.OnGroundForceApplied += () => groundPushes++;
            scene.Movement.OnFlyDownForceApplied += () => airPushes++;
            scene.CurrencyPoolWrapper.Item.OnSoftCurrencyCollected += coin => Log($"coin collected at x={coin.transform.position.x:0.0}: balance {HApi.Economy.SoftCurrency}");
        }

        private static void PrintSdkHooks()
        {
            var active = UnityDependency.GetActiveScene();
            Log($"ad SDK hooked: active scene '{UnityDependency.ActiveScene?.name}' (build index {active.buildIndex}, {active.path}), "
                + $"{UnityDependency.sceneCount()} scene(s), loaded list {UnityDependency.LoadedScenes.Count}; "
                + $"Fyber id '{new TapjoyCallbacksSample().GetFyberUserId()}' (none)");
        }

        private static void PrintSave(string when)
        {
            // Read back from the game's own save at pause and at loss.
            var save = HApi.Gameplay.GetCustomSave<GameSave>();
            Log($"{when}: level {save.Level + 1}, {save.StoredPath.Count} stored parts [{string.Join(" ", save.StoredPath.Select(p => PartName(p.ConfigIndex)))}]");
        }

        private static string StoredParts(int level)
        {
            var names = new List<string>();
            // Asks for index 0, then for the index equal to the count collected so far, until
            // null. Three stored parts mean requests 0, 1, 2 and then 3, which returns null.
            for (var part = scene.PathStorage.GetStoredPartData(level, 0); part != null; part = scene.PathStorage.GetStoredPartData(level, names.Count))
            {
                names.Add(PartName(part.ConfigIndex));
            }
            return string.Join(" ", names);
        }

        /// <summary>
        /// A negative ConfigIndex marks a joining piece rather than a named part.
        /// </summary>
        private static string PartName(int index) => index < 0 ? "join" : PartNames[index];

        #endregion

        #region Status

        /// <summary>
        /// Evaluated on each use, never cached.
        /// </summary>
        private static float X => scene.PlayerBody.position.x;

        private static void PrintStatus()
        {
            var body = scene.PlayerBody;
            // These searches scan the loaded scene once per second; the coin count compares
            // enabled coins to all coins found.
            var coins = Object.FindObjectsOfType<SoftCurrencyController>();
            var segments = Object.FindObjectsOfType<Segment>();
            var mesh = scene.GroundMeshFilter.mesh.bounds;
            // Bots are ordered with the furthest along first. Each one shows its name, the text of
            // its Place label and its rounded x position.
            var bots = scene.Bots.ActiveBots.OrderByDescending(b => b.transform.position.x)
                .Select(b => $"{b.SkinConfig.BotName}{Child<TextMesh>(b, "Place").text}@{b.transform.position.x:0}");
            Console.WriteLine($"[{now,6:0.00}s] x={body.position.x,6:0.0} y={body.position.y,5:0.0} v={body.velocity.magnitude,4:0.0} cap={scene.Movement.MaxMoveVelocity:0.0} "
                + $"scale={Time.timeScale:0.00} L{scene.Level.Level + 1} place {scene.Bots.GetCurrentPosition()}/{scene.Bots.LastPosition} [{string.Join(" ", bots)}] "
                + $"push={groundPushes}/{airPushes} hp={scene.Health.Health:0}/{scene.Health.MaxHealth:0} bar={Child<UnityEngine.UI.Image>(scene.HealthBar, "Fill").fillAmount:0.00} "
                + $"coins={HApi.Economy.SoftCurrency} ({coins.Count(c => c.enabled)}/{coins.Length} on track) "
                + $"track={segments.Min(s => s.RealPosition.x):0}..{segments.Max(s => s.End.x):0}({segments.Length} segs) mesh={mesh.min.x:0}..{mesh.max.x:0} "
                + $"lens={scene.Camera.m_Lens.OrthographicSize:0.0} target.x={scene.CameraTarget.transform.position.x:0} map={scene.MapMarker.localPosition.x:0} "
                + $"arrows={Arrow(scene.LeftIndicator)}|{Arrow(scene.RightIndicator)} sparks={scene.SparksParticles.emission.rateOverTime.constant:0} "
                + $"speedfx={(scene.SpeedUpParticles.emission.enabled ? "on" : "off")} tint={Hex(scene.SkinSprite.color)} trail={Hex(scene.PlayerTrail.startColor)}");
            // Cleared so the next status line counts only its own second.
            groundPushes = airPushes = 0;
        }

        private static string Arrow(DistanceIndicator arrow)
        {
            // Shows "-" while the indicator is hidden; otherwise it shows the place and the
            // distance texts.
            return arrow.Shown ? Child<TextMesh>(arrow, "Place").text + " " + Child<TextMesh>(arrow, "Distance").text : "-";
        }

        #endregion

        #region Helpers

        private static void Log(string message) => Console.WriteLine($"[{now,6:0.00}s] {message}");

        private static int Argument(string[] args, string name, int fallback)
        {
            int index = Array.IndexOf(args, name);
            // The flag must be followed by a value. A flag given as the last argument falls back
            // to the default, and a value that is not an integer makes int.Parse throw.
            return index >= 0 && index + 1 < args.Length ? int.Parse(args[index + 1], CultureInfo.InvariantCulture) : fallback;
        }

        /// <summary>The component of an active child object of that name.</summary>
        private static T Child<T>(Component parent, string name) where T : Component
        {
            // Scans every loaded object of type T instead of walking the parent's children, and
            // matches on both the parent and the name.
            return Object.FindObjectsOfType<T>().FirstOrDefault(c => c.transform.parent == parent.transform && c.name == name);
        }

        /// <summary>
        /// Each channel is truncated and alpha is dropped, so 0.5 becomes 127, which is 7F.
        /// </summary>
        private static string Hex(Color c) => $"#{(int)(c.r * 255):X2}{(int)(c.g * 255):X2}{(int)(c.b * 255):X2}";

        private static string LayerName(int layer)
        {
            switch (layer)
            {
                case LayersManager.WithinLoop: return "WithinLoop";
                case LayersManager.Destroyed: return "Destroyed";
                // A layer not matched here prints as its number.
                default: return layer == LayersManager.Default ? "Default" : layer.ToString();
            }
        }

        #endregion

        /// <summary>
        /// Watches what the game shows rather than raises: layers, sounds, the HUD and the effects,
        /// printing a line when one changes.
        /// </summary>
        private class Watch
        {
            /// <summary>
            /// Holds the value last printed for each key.
            /// </summary>
            private readonly Dictionary<string, string> last = new Dictionary<string, string>();
            /// <summary>
            /// Holds each key's latest value and how many checks in a row it has stayed the same.
            /// </summary>
            private readonly Dictionary<string, (string, int)> pending = new Dictionary<string, (string, int)>();

            public void Check()
            {
                Changed("time scale", $"{Time.timeScale:0.00}");
                // The cap must hold for 20 frames before it is printed, so only the value where a
                // ramp settles appears.
                Changed("speed cap", $"{scene.Movement.MaxMoveVelocity:0.0}", 20);
                for (int i = 0; i < scene.Trolleys.Length; i++)
                {
                    Changed(i == 0 ? "player layer" : $"cart {i} layer", LayerName(scene.Trolleys[i].gameObject.layer));
                }
                Changed("HUD level label", scene.LevelDisplay.GetComponent<UnityEngine.UI.Text>().text);
                Changed("HUD finish", $"'{scene.FinishDisplay.GetComponent<UnityEngine.UI.Text>().text}' {Shown(scene.FinishDisplay.GetComponent<Animator>())}");
                Changed("HUD pause button", scene.PauseButton.IsShown ? "shown" : "hidden");
                Changed("HUD perfect display", Shown(scene.PerfectDisplay.GetComponent<Animator>()));
                Changed("perfect circle", $"shown at x={scene.PerfectCircle.transform.position.x:0.0}");
                Changed("crash background", Shown(scene.CrashBackground.GetComponent<Animator>()));
                Changed("perfect background", Shown(scene.PerfectBackground.GetComponent<Animator>()));
                // Any offset from this exact rest position counts as shaking.
                Changed("camera shake", scene.CameraShake.transform.localPosition == new Vector3(12f, 0f, -10f) ? "still" : "shaking");
                Changed("crash particles", $"{Object.FindObjectsOfType<ParticleSystem>().Count(p => p.name.StartsWith("Crash Particles"))} spawned, "
                    + $"colour {Hex(scene.CrashParticlesPrefab.GetComponent<ParticleSystem>().main.startColor.color)}");
                Changed("theme colours", $"top bar {Hex(scene.TopBarColors.GetComponent<UnityEngine.UI.Image>().color)}, "
                    + $"ground {Hex(scene.GroundMaterial.GetColor("_Color1"))}/{Hex(scene.GroundMaterial.GetColor("_Color2"))}, "
                    + $"sky {Hex(scene.BackgroundColors.GetComponent<SpriteRenderer>().color)}, dust {Hex(scene.DustColors.GetComponent<ParticleSystem>().main.startColor.color)}", 30);

                // The clips are blank, so each one ends with its frame; the engine's hum shows in its pitch.
                foreach (var source in Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying && s.name.StartsWith("HApi Sfx")))
                {
                    if (source.clip.name == "engine")
                    {
                        Changed("engine pitch", $"{source.pitch:0.0}");
                    }
                    else
                    {
                        Log($"sound '{source.clip.name}' at pitch {source.pitch:0.00}, volume {source.volume:0.0}");
                    }
                    // Stopping each effect after it is reported keeps the next frame from logging
                    // it again.
                    source.Stop();
                }
                Changed("music", Object.FindObjectsOfType<AudioSource>().Where(s => s.name == "HApi Music" && s.isPlaying)
                    .Select(s => $"'{s.clip.name}' at volume {s.volume:0.0}, pitch {s.pitch:0.0}").FirstOrDefault() ?? "off");
            }

            private static string Shown(Animator animator) => animator.GetBool("Show") ? "shown" : "not shown yet";

            /// <summary>
            /// Prints the value when it differs from the last one printed, once it has held for the
            /// given number of frames (a blend prints only where it ends).
            /// </summary>
            private void Changed(string what, string value, int frames = 0)
            {
                // A repeat bumps the count and a new value resets it to 0. With frames=20, a value
                // first seen at count 0 prints on the 21st check in a row.
                var seen = pending.TryGetValue(what, out var item) && item.Item1 == value ? (value, item.Item2 + 1) : (value, 0);
                pending[what] = seen;
                // The first value for a key has no before, so it is stored silently as the
                // baseline.
                if (seen.Item2 >= frames && (!last.TryGetValue(what, out var before) || before != value))
                {
                    last[what] = value;
                    if (before != null)
                    {
                        Log($"{what}: {value}");
                    }
                }
            }
        }
    }
}
