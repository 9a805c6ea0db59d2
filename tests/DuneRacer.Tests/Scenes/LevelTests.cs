/*
 * Drives the built game scene through whole levels and checks what rests on the level cycle. It
 * covers the event order from the first tap through countdown, start, finish and hidden result,
 * and the level count and save rising only on a win. It also checks that the random track parts
 * are stored on pause and loss and rebuilt in a later run, that the time scale follows the level
 * while pauses freeze it, and that the level time leaves out the span from death to continue. Each
 * test builds the scene, then advances simulated time with Run or RunUntil, where hold keeps the
 * input pressed. Profile, Stored and Saved turn the built track, the path storage and the save
 * into string arrays that compare directly.
 */
using System.Collections.Generic;
using System.Linq;
using BravoVio.DuneRacer.Paths.Segments;
using BravoVio.DuneRacer.Saves;
using CalsaLio.API;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace DuneRacer.Tests.Scenes
{
    /// <summary>
    /// The level cycle and what rests on it: the stored track, pause and speed, the level time.
    /// </summary>
    public class LevelTests : SceneTest
    {
        [Fact]
        public void LevelCycle_FirstInputPreparesCountsDownStartsAtTheStartLineFinishesAndRisesOnlyOnSuccess()
        {
            // A 30-unit level is short enough to be finished within the 8-second waits below.
            Build(levelLength: 30f);
            // Every handler appends a tag to this one list, so the asserts can check both which
            // events fired and, through Skip, what came after a given point.
            var log = new List<string>();
            Scene.Gameplay.OnGameStarted += () => log.Add("game");
            Scene.LevelPrepare.OnLevelPrepared += () => log.Add("prepared");
            // The entry pairs the count passed to the event with the label's text, so "3:3" shows
            // the event and the shown digit agree.
            Scene.CountDown.OnCountedDown += count => log.Add(count + ":" + Scene.CountDown.GetComponent<Text>().text);
            Scene.LevelBegin.OnLevelStarted += () => log.Add("started");
            Scene.LevelFinish.OnLevelFinished += (level, success) => log.Add($"finished {level} {success}");
            Scene.LevelFinish.OnResultHidden += () => log.Add("hidden");
            Scene.Level.OnLevelUpdated += level => log.Add("level " + level);

            // Read before the tap, so the check after it is relative to whatever count earlier
            // runs left.
            int gamesStarted = HApi.Gameplay.GamesStarted;
            Run(0.5f);
            // Half a second without input must raise no event: the cycle waits for the first tap.
            Assert.Empty(log);
            Tap();
            Assert.Equal(gamesStarted + 1, HApi.Gameplay.GamesStarted);
            // The tap fires these three in the same step; they are sorted because their order
            // among themselves is not asserted.
            Assert.Equal(new[] { "3:3", "game", "prepared" }, log.OrderBy(e => e));

            // The countdown runs while the autopilot carries the car to the start line's end.
            float start = Scene.PathLevelController.LevelStart;
            // The start activator sits exactly at the level's start, which is where the started
            // event comes from.
            Assert.Equal(start, Scene.LevelStartActivator.transform.position.x);
            RunUntil(() => log.Contains("started"), 8f);
            // Skip(3) drops the three entries from the tap, leaving the rest of the countdown,
            // which must be in order and end with the start.
            Assert.Equal(new[] { "2:2", "1:1", "started" }, log.Skip(3));
            // Under the autopilot the car is within 2 units behind to 1 unit past the start line
            // when the level begins.
            Assert.InRange(Scene.PlayerBody.position.x, start - 2f, start + 1f);

            // Alone in the race the player wins.
            foreach (var bot in Scene.Bots.ActiveBots.ToList())
            {
                // ToList copies the bots first, so switching them off does not touch the sequence
                // being walked.
                bot.gameObject.SetActive(false);
            }
            // With the input held the car drives the 30 units to the finish; a lone racer finishes
            // level 0 with success.
            RunUntil(() => log.Contains("finished 0 True"), 8f, hold: true);
            Assert.True(Scene.PlayerBody.position.x >= start + 30f);
            RunUntil(() => log.Contains("hidden"), 3f);
            // After the seven entries up to the finish, hiding the result raises the level to 1,
            // prepares the next level and restarts the countdown at 3; sorted since they come
            // together.
            Assert.Equal(new[] { "3:3", "hidden", "level 1", "prepared" }, log.Skip(7).OrderBy(e => e));
            Assert.Equal(1, Scene.Level.Level);
            Assert.Equal(1, HApi.Gameplay.GetCustomSave<GameSave>().Level);
            // Level 1's speed on the curve described in the pause test: 1 + 0.3 × 1/10 = 1.03.
            Assert.Equal(1.03f, Time.timeScale, 4);
            float nextStart = Scene.PathLevelController.LevelStart;
            // The next level is laid out after the finished one, so its start lies past the old
            // finish and the activator moves with it.
            Assert.True(nextStart > start + 30f);
            Assert.Equal(nextStart, Scene.LevelStartActivator.transform.position.x);

            // A bot ahead at the finish: the level is raced again.
            MoveTo(nextStart - 2f);
            // Two "started" entries: the first level's and this one's.
            RunUntil(() => log.Count(e => e == "started") == 2, 4f);
            // A bot 100 units ahead of the player reaches the finish first, so the player loses.
            Scene.Bots.ActiveBots.First().transform.position = Scene.Player.transform.position + new Vector3(100f, 0f, 0f);
            RunUntil(() => log.Contains("finished 1 False"), 8f, hold: true);
            RunUntil(() => log.Count(e => e == "hidden") == 2, 3f);
            // After the loss the result hides and the retry is prepared with a fresh countdown,
            // but no "level" entry follows: the level stays 1.
            Assert.Equal(new[] { "3:3", "hidden", "prepared" }, log.Skip(log.IndexOf("finished 1 False") + 1).OrderBy(e => e));
            Assert.Equal(1, Scene.Level.Level);
            // The retry is laid out on new track beyond the lost level's end, not back at
            // nextStart.
            Assert.True(Scene.PathLevelController.LevelStart > nextStart + 30f);
        }

        [Fact]
        public void SameTrackAgain_SavedOnPauseAndLossRebuiltByTheNextRunAndByAReplay()
        {
            Build(levelLength: 40f);
            StartLevel();
            Run(0.5f, hold: true);
            // The profile of the level as now built, kept to compare with the later runs; three
            // shaped parts and two stored ones make the comparison mean something.
            string[] track = Profile(40f);
            string[] stored = Stored(0);
            Assert.True(track.Length >= 3 && stored.Length >= 2);

            // Pausing writes level 0's stored parts into the save, so the save matches what the
            // path storage holds.
            HApi.Gameplay.SetPaused(true);
            Assert.Equal(stored, Saved());
            HApi.Gameplay.SetPaused(false);
            // The save's stored path is emptied, so the check after the death shows that the loss
            // wrote it again.
            HApi.Gameplay.SetCustomSave(new GameSave { StoredPath = new List<StoredPartData>() });
            Scene.Health.Kill();
            Assert.True(HApi.Gameplay.IsLost);
            Assert.Equal(stored, Saved());

            // The next run, with another random state, reads the saved track back.
            string saves = Application.persistentDataPath;
            // The host is reset but given the same save folder, so the new build reads what the
            // first run left.
            EngineHost.Reset();
            EngineHost.SetPersistentDataPath(saves);
            // Another seed would give another random track unless the stored parts are read back.
            Build(levelLength: 40f, seed: 7);
            StartLevel();
            Run(0.5f, hold: true);
            AssertSameTrack(track, Profile(40f));

            // Lost to a bot ahead, the level is raced again on the same track.
            bool hidden = false;
            // Set when the lost level's result is hidden, which is when the retry can begin.
            Scene.LevelFinish.OnResultHidden += () => hidden = true;
            Scene.Bots.ActiveBots.First().transform.position = Scene.Player.transform.position + new Vector3(100f, 0f, 0f);
            RunUntil(() => hidden, 10f, hold: true);
            // A loss leaves the level at 0.
            Assert.Equal(0, Scene.Level.Level);
            StartLevel();
            Run(0.5f, hold: true);
            // The retry after the loss is laid out from the same stored parts.
            AssertSameTrack(track, Profile(40f));
        }

        [Fact]
        public void PauseAndSpeed_FocusLossBeforeTheStartAndTheSdkPauseFreezeTimeAtTheLevelsScale()
        {
            // A save at level 5 with no stored parts, so the level's track is made fresh.
            HApi.Gameplay.SetCustomSave(new GameSave { Level = 5, StoredPath = new List<StoredPartData>() });
            Build();
            Run(0.1f);
            // The config's curve: 1 at level 0 up to 1.3 at level 10.
            Assert.Equal(1.15f, Time.timeScale, 4);
            // Before the first tap, losing focus stops time and regaining it restores the level's
            // scale.
            EngineHost.SendApplicationFocus(false);
            Assert.Equal(0f, Time.timeScale);
            EngineHost.SendApplicationFocus(true);
            Assert.Equal(1.15f, Time.timeScale, 4);

            Tap();
            Run(0.5f);
            EngineHost.SendApplicationFocus(false);
            // Once the tap has started the level, focus loss no longer freezes time; only the SDK
            // pause below does.
            Assert.Equal(1.15f, Time.timeScale, 4);
            HApi.Gameplay.SetPaused(true);
            Assert.Equal(0f, Time.timeScale);
            // Level 5 has stored parts and the pause has written the same parts to the save.
            Assert.NotEmpty(Stored(5));
            Assert.Equal(Stored(5), Saved());
            Vector2 frozen = Scene.PlayerBody.position;
            Run(1f, hold: true);
            // A second of stepping with the input held moves nothing while the scale is 0.
            Assert.Equal(frozen, Scene.PlayerBody.position);
            // A level that rose while paused sets the speed on resume.
            Scene.Path.StartNextLevel(true);
            HApi.Gameplay.SetPaused(false);
            // The level rose to 6 while paused, so resuming sets 1 + 0.3 × 6/10 = 1.18.
            Assert.Equal(1.18f, Time.timeScale, 4);
        }

        [Fact]
        public void LevelTime_RunsFromStartToFinishLeavingOutTheTimeFromDeathToContinue()
        {
            Build(levelLength: 30f);
            var at = new Dictionary<string, float>();
            // Each event stamps real time since startup, which Unity does not scale by
            // Time.timeScale.
            Scene.LevelBegin.OnLevelStarted += () => at["start"] = Time.realtimeSinceStartup;
            Scene.LevelFinish.OnLevelFinished += (level, success) => at["finish"] = Time.realtimeSinceStartup;
            Scene.Health.OnPlayerDied += () => at["death"] = Time.realtimeSinceStartup;
            Scene.LevelContinue.OnLevelContinued += () => at["continue"] = Time.realtimeSinceStartup;
            bool hidden = false;
            Scene.LevelFinish.OnResultHidden += () => hidden = true;

            StartLevel();
            RunUntil(() => at.ContainsKey("finish"), 8f, hold: true);
            // Without a death the level time is finish minus start, to three decimals; the next
            // line keeps the case from passing on a near-zero time.
            Assert.Equal(at["finish"] - at["start"], Scene.PlayerTime.CalculateLevelDuration(), 3);
            Assert.True(at["finish"] - at["start"] > 1f);

            RunUntil(() => hidden, 3f);
            // The old stamp is removed so the next wait is for this level's finish, not the last
            // one.
            at.Remove("finish");
            StartLevel();
            Run(1f, hold: true);
            Scene.Health.Kill();
            // Two seconds pass between the death and the continue; that span must not count.
            Run(2f);
            HApi.Gameplay.PickContinue();
            Run(0.5f);
            // After the continue a tap sets the car going again.
            Tap();
            RunUntil(() => at.ContainsKey("finish"), 10f, hold: true);
            // Alive time is the two driven spans: start to death plus continue to finish. With
            // start 0, death 1, continue 3.2 and finish 6 that is 1 + 2.8 = 3.8.
            float alive = at["finish"] - at["continue"] + at["death"] - at["start"];
            Assert.Equal(alive, Scene.PlayerTime.CalculateLevelDuration(), 3);
            // The span left out is more than the 2 seconds waited after the death.
            Assert.True(at["finish"] - at["start"] - alive > 2f);

            // The next level, raced without a death, counts whole.
            hidden = false;
            RunUntil(() => hidden, 3f);
            at.Remove("finish");
            StartLevel();
            RunUntil(() => at.ContainsKey("finish"), 10f, hold: true);
            // The gap from the previous level's death does not carry over into this one.
            Assert.Equal(at["finish"] - at["start"], Scene.PlayerTime.CalculateLevelDuration(), 3);
        }

        /// <summary>
        /// The shapes of the slopes, ramps and loops in the level, in driving order; the flat joins
        /// between them are left out, as only the random parts are stored.
        /// </summary>
        private string[] Profile(float length)
        {
            // Only segments starting in [start, start + length) count, in x order, each turned
            // into its end-minus-start offset. Offsets rising 0.01 or less are dropped. A part
            // from (10, 2) to (14, 3.5) becomes "4.00,1.50".
            float start = Scene.PathLevelController.LevelStart;
            return Active<Segment>().Where(s => s.RealPosition.x >= start && s.RealPosition.x < start + length)
                .OrderBy(s => s.RealPosition.x).Select(s => s.End - s.RealPosition).Where(d => Mathf.Abs(d.y) > 0.01f)
                .Select(d => $"{d.x:0.00},{d.y:0.00}").ToArray();
        }

        /// <summary>Joins of another length may move the level's end by a part either way.</summary>
        private static void AssertSameTrack(string[] expected, string[] actual)
        {
            // The profiles are compared over the shorter length only, and at least three shaped
            // parts must agree there.
            int common = Mathf.Min(expected.Length, actual.Length);
            Assert.True(common >= 3);
            Assert.Equal(expected.Take(common), actual.Take(common));
        }

        private string[] Stored(int level)
        {
            var parts = new List<string>();
            // Parts are read from index 0 up, each next index being the count gathered so far,
            // until the storage returns null.
            for (var part = Scene.PathStorage.GetStoredPartData(level, 0); part != null; part = Scene.PathStorage.GetStoredPartData(level, parts.Count))
            {
                // Config index and JSON joined make one string per part, the same form Saved
                // builds from the save.
                parts.Add(part.ConfigIndex + part.Json);
            }
            return parts.ToArray();
        }

        private static string[] Saved() => HApi.Gameplay.GetCustomSave<GameSave>().StoredPath.Select(p => p.ConfigIndex + p.Json).ToArray();
    }
}
