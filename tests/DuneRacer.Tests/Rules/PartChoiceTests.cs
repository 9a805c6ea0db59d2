/*
 * Drives the part provider of the built example scene by hand, with probability and group settings
 * written over the scene's configs. Each test lays a start line, asks for random parts at given
 * points, may move to the next level, and then compares the config indices the path storage holds
 * for each level. No frame is run, so the storage sees only the parts these tests ask for.
 */
using System.Collections.Generic;
using System.Linq;
using BravoVio.DuneRacer.Configs.Gameplay.Paths.Groups;
using BravoVio.DuneRacer.Configs.Gameplay.Paths.Probability;
using BravoVio.DuneRacer.Maths;
using BravoVio.DuneRacer.Paths;
using BravoVio.DuneRacer.Paths.Parts;
using DuneRacer.Example;
using UnityEngine;
using Xunit;
using Random = UnityEngine.Random;

namespace DuneRacer.Tests.Rules
{
    /// <summary>
    /// The part provider needs the whole track kit (configs, initializers, pools and their factories),
    /// so these take the example's scene, switched on but with no frame run: nothing but the test
    /// asks for parts. Config indices: 0 the hill, 1 the jumping ramp, 2 the loop, -1 a join line.
    /// </summary>
    public class PartChoiceTests : FreshWorld
    {
        /// <summary>
        /// Built in the constructor body, which runs after FreshWorld has reset the world, so each
        /// test gets its own scene.
        /// </summary>
        private readonly GameScene scene;

        public PartChoiceTests()
        {
            scene = GameScene.Build();
        }

        private PartProvider Provider => scene.PartProviderWrapper.Item;

        /// <summary>
        /// A straight curve from fromValue at fromKey to toValue at toKey; RangeTests checks that
        /// it is clamped beyond the keys.
        /// </summary>
        private static ExtendedFloatRange Curve(float fromKey, float toKey, float fromValue, float toValue)
        {
            return new ExtendedFloatRange { Keys = new FloatRange { Min = fromKey, Max = toKey }, Values = new FloatRange { Min = fromValue, Max = toValue } };
        }

        /// <summary>
        /// Weight by level 0 to 1, times weight by progress 0 to 1.
        /// </summary>
        private static void Weigh(object config, float firstLevel, float secondLevel, float start, float end)
        {
            var probability = ScriptableObject.CreateInstance<ProbabilityConfig>();
            probability.LevelProbability = Curve(0, 1, firstLevel, secondLevel);
            probability.ProgressProbability = Curve(0, 1, start, end);
            // Replaces the config's private probability field, and with it whatever weights the
            // scene gave.
            EngineHost.Set(config, "probability", probability);
        }

        private static void Space(GroupConfig group, int interval, int maxCount)
        {
            EngineHost.Set(group, "interval", interval);
            EngineHost.Set(group, "maxCount", maxCount);
        }

        private int[] Stored(int level)
        {
            var indices = new List<int>();
            // Reads indices 0, 1, 2 and so on until the storage returns null, so the array holds
            // every stored part of that level, in order.
            for (int i = 0; scene.PathStorage.GetStoredPartData(level, i) != null; i++)
            {
                indices.Add(scene.PathStorage.GetStoredPartData(level, i).ConfigIndex);
            }
            return indices.ToArray();
        }

        [Fact]
        public void AGroupWaitsItsIntervalStopsAtItsMaxCountAndStartsAgainNextLevel()
        {
            // Level weight 0 rules out the hill and progress weight 0 rules out the ramp, so every
            // pick is a loop unless the loop's group holds it back.
            Weigh(scene.Hill, 0, 0, 1, 1);
            Weigh(scene.JumpingRamp, 1, 1, 0, 0);
            Weigh(scene.Loop, 1, 1, 1, 1);
            Space(scene.Loop.GroupConfig, 3, 2);

            Provider.CreateStartLine(Vector3.zero);
            for (int i = 0; i < 7; i++)
            {
                Provider.CreateRandomPart(new Vector3(10 * i, 0, 0));
            }
            // Level 1 starts at x 70, so the start line and part after it are stored under level
            // 1.
            scene.PathLevelController.StartNextLevel(70, true);
            Provider.CreateStartLine(new Vector3(70, 0, 0));
            Provider.CreateRandomPart(new Vector3(100, 0, 0));

            // Part 0 is a loop, parts 1 and 2 wait out the interval of 3, and part 3 is the second
            // loop. With maxCount 2 reached, the last three are join lines, and level 1 opens with
            // a loop again.
            Assert.Equal(new[] { 2, -1, -1, 2, -1, -1, -1 }, Stored(0));
            Assert.Equal(new[] { 2 }, Stored(1));
        }

        [Fact]
        public void TheWeightsFollowTheLevelAndTheProgressAndMultiply()
        {
            // The comment's example: 0.5 by level times 0.8 by progress gives 0.4.
            Weigh(scene.Loop, 0.5f, 0.5f, 0.8f, 0.8f);
            // Both curves are flat, so any level and progress give 0.5 and 0.8; precision 5
            // absorbs float rounding in the product.
            Assert.Equal(0.4f, scene.Loop.GetProbability(0, 1), 5);

            // Hills fade out by level, ramps come in by level and fade out by progress.
            Weigh(scene.Hill, 1, 0, 1, 1);
            Weigh(scene.JumpingRamp, 0, 1, 1, 0);
            Weigh(scene.Loop, 0, 0, 1, 1);
            // Interval 0 and a max of 10 keep the ramp's group from holding the ramp back.
            Space(scene.JumpingRamp.GroupConfig, 0, 10);

            Provider.CreateStartLine(Vector3.zero);
            Provider.CreateRandomPart(Vector3.zero);
            scene.PathLevelController.StartNextLevel(0, true);
            Provider.CreateStartLine(Vector3.zero);
            Provider.CreateRandomPart(Vector3.zero);
            // At level 0 only the hill has weight. At level 1 at progress 0 only the ramp does;
            // the part at the level's full length is at progress 1, where every weight is 0, so a
            // join line follows.
            Provider.CreateRandomPart(new Vector3(scene.PathLevelController.GetLevelLength(), 0, 0));

            Assert.Equal(new[] { 0 }, Stored(0));
            Assert.Equal(new[] { 1, -1 }, Stored(1));
        }

        [Fact]
        public void AReplayedLevelRebuildsItsStoredPartsThenChoosesAfresh()
        {
            Provider.CreateStartLine(Vector3.zero);
            var ends = new List<Vector3> { Vector3.zero };
            for (int i = 0; i < 4; i++)
            {
                ends.Add(Provider.CreateRandomPart(ends[i]).End);
            }
            int[] made = Stored(0);

            // With a fixed seed and every weight 0, a fresh choice can only be a join line, so any
            // real index in the replay must come from the storage.
            Random.InitState(99);
            Weigh(scene.Hill, 0, 0, 0, 0);
            Weigh(scene.JumpingRamp, 0, 0, 0, 0);
            Weigh(scene.Loop, 0, 0, 0, 0);
            Provider.CreateStartLine(Vector3.zero);
            for (int i = 0; i < 4; i++)
            {
                Part part = Provider.CreateRandomPart(ends[i]);
                // Each rebuilt part ends where the stored one did, so the replay reproduces the
                // stored part's shape and not just its config.
                Assert.True((part.End - ends[i + 1]).magnitude < 1e-3f);
            }
            Provider.CreateRandomPart(ends[4]);

            // At least one part from the first run is a real config, so the match below cannot
            // rest on join lines alone.
            Assert.Contains(made, index => index >= 0);
            // The replay adds no copies of the four stored parts; only the fresh fifth part, a
            // join line, is appended.
            Assert.Equal(made.Append(-1), Stored(0));
        }
    }
}
