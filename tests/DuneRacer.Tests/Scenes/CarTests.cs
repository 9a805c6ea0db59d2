using System;
using System.Collections.Generic;
using System.Linq;
using BravoVio.DuneRacer.Utilities;
using CalsaLio.API;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace DuneRacer.Tests.Scenes
{
    /// <summary>
    /// The car on the track: driving, landings, the boost, a death and the continue after it.
    /// </summary>
    public class CarTests : SceneTest
    {
        [Fact]
        public void Driving_AutopilotAtTheIdleCapThenTheHeldInputPushesAlongThePathAndSteersInTheAirUpToTheLevelCap()
        {
            Build();
            int groundPushes = 0, airPushes = 0, jumps = 0, landings = 0;
            Scene.Movement.OnGroundForceApplied += () => groundPushes++;
            Scene.Movement.OnFlyDownForceApplied += () => airPushes++;
            Scene.PlayerGround.OnJumped += () => jumps++;
            Scene.PlayerGround.OnLanded += (angle, speed) => landings++;
            float topSpeed = 0f;
            void Drive(float seconds, bool hold)
            {
                for (int i = 0; i < Mathf.RoundToInt(seconds / FrameTime); i++)
                {
                    Run(FrameTime, hold);
                    topSpeed = Mathf.Max(topSpeed, Scene.PlayerBody.velocity.magnitude);
                }
            }

            // Before the first input nothing pushes the car.
            Run(0.5f);
            Assert.Equal(0, groundPushes);
            Assert.True(Scene.PlayerBody.velocity.magnitude < 0.1f);

            // The countdown's autopilot drives with the finger off, held near the idle cap.
            Tap();
            float x = Scene.PlayerBody.position.x;
            Drive(2.5f, false);
            Assert.True(groundPushes > 0);
            Assert.True(Scene.PlayerBody.position.x > x + 10f);
            Assert.InRange(topSpeed, 9.5f, 11.5f);

            StartLevel();
            groundPushes = 0;
            Drive(0.3f, false);
            Assert.Equal(0, groundPushes + airPushes);

            // In the level only the held input pushes, on the ground along the path and in the air
            // downward, up to the level's cap.
            x = Scene.PlayerBody.position.x;
            topSpeed = 0f;
            Drive(3f, true);
            Assert.True(groundPushes > 0 && airPushes > 0);
            Assert.True(Scene.PlayerBody.position.x > x + 30f);
            Assert.InRange(topSpeed, 12f, 15.5f);
            Assert.True(jumps > 0 && landings > 0);
        }

        [Fact]
        public void Landings_PerfectSimpleAndCrashesInHealthStepsCartsFallDeathAtZeroAndInLava()
        {
            Build();
            var landed = new List<string>();
            Scene.Landing.OnPerfectLanded += () => landed.Add("perfect");
            Scene.Landing.OnSimpleLanded += () => landed.Add("simple");
            Scene.Landing.OnCrashed += damage => landed.Add(FormattableString.Invariant($"crash {damage:0.0}"));
            int deaths = 0, lava = 0;
            Scene.Health.OnPlayerDied += () => deaths++;
            Scene.Lava.OnTrolleyCrashed += position => lava++;
            Run(0.2f);

            // Long and flat enough: perfect. Short and slow: simple. Straight down from high: a
            // crash of 2.1 by the config's curves, which takes two whole steps of health.
            Drop(2f, 1.5f, 12f);
            Assert.Equal(new[] { "perfect" }, landed);
            Drop(5f, 0.6f, 3f);
            Assert.Equal(new[] { "perfect", "simple" }, landed);
            Drop(5f, 9.5f, 0f);
            Assert.Equal(new[] { "perfect", "simple", "crash 2.1", "simple" }, landed);
            Assert.Equal(2f, Scene.Health.Health);
            Run(0.4f);
            Assert.Equal(new[] { 0, 0, LayersManager.Destroyed, LayersManager.Destroyed }, Scene.Trolleys.Select(t => t.gameObject.layer));

            Drop(5f, 9.5f, 0f);
            Assert.Equal(0f, Scene.Health.Health);
            Assert.Equal(1, deaths);
            Run(0.4f);
            Assert.True(Scene.Trolleys.All(t => t.gameObject.layer == LayersManager.Destroyed));

            // Continued, then dropped into the lava off the track's start.
            HApi.Gameplay.PickContinue();
            Run(0.5f);
            Scene.PlayerBody.position = new Vector2(-40f, -20f);
            RunUntil(() => deaths == 2, 3f);
            Run(0.2f);
            Assert.Equal(0f, Scene.Health.Health);
            Assert.Equal(1, lava);
        }

        /// <summary>The car let go at that height above the flat start of the track, at that speed.</summary>
        private void Drop(float x, float height, float speed)
        {
            MoveTo(x, height);
            Scene.PlayerBody.velocity = new Vector2(speed, 0f);
            Run(1.6f);
        }

        [Fact]
        public void Boost_APerfectLandingRaisesTheCapAndForceThenEasesTheCapBackExactlyToNormal()
        {
            Build();
            int perfect = 0;
            Scene.Landing.OnPerfectLanded += () => perfect++;
            Run(0.2f);

            // What the ground check reports of a long flight ending nearly along the path.
            Scene.PlayerGround.OnJumped();
            Run(0.5f);
            Scene.PlayerGround.OnLanded(10f, 12f);
            Assert.Equal(1, perfect);
            Assert.Equal(19f, Scene.Movement.MaxMoveVelocity);
            Assert.Equal(1500f, Scene.Movement.MoveForce);
            Run(1.4f);
            Assert.Equal(19f, Scene.Movement.MaxMoveVelocity);
            Run(0.5f);
            Assert.InRange(Scene.Movement.MaxMoveVelocity, 14.6f, 18.9f);
            Run(0.7f);
            Assert.Equal(14.5f, Scene.Movement.MaxMoveVelocity);
            Assert.Equal(1000f, Scene.Movement.MoveForce);
        }

        [Fact]
        public void LossAndContinue_TheContinueRebuildsThePathPutsTheCartsBackResetsAndTheNextInputResumes()
        {
            Build(levelLength: 200f);
            int landings = 0, continued = 0;
            Scene.Landing.OnSimpleLanded += () => landings++;
            Scene.Landing.OnPerfectLanded += () => landings++;
            Scene.LevelContinue.OnLevelContinued += () => continued++;
            StartLevel();
            Run(1f, hold: true);

            // Dead, the car falls through the track.
            Scene.Health.Kill();
            Assert.True(HApi.Gameplay.IsLost);
            Run(1f);
            Assert.False(Scene.PlayerGround.IsNearGround);
            Assert.Equal(LayersManager.Destroyed, Scene.Player.layer);

            landings = 0;
            float x = Scene.PlayerBody.position.x;
            HApi.Gameplay.PickContinue();
            Run(0.1f);
            var line = Scene.Path.FirstPart;
            Assert.Equal(25f, line.End.x - line.Start.x, 3);
            Assert.InRange(line.End.x, x - 40f, x);
            Assert.NotNull(Scene.Path.GetSegmentFor(line.End.x + 1f));
            Assert.Equal(-100f, Scene.LevelStartActivator.transform.position.x);
            for (int i = 0; i < Scene.TrolleyBodies.Length; i++)
            {
                Assert.Equal(line.Start.x + 12f - 1.1f * i, Scene.TrolleyBodies[i].position.x, 1);
                Assert.Equal(LayersManager.Default, Scene.Trolleys[i].gameObject.layer);
            }
            Assert.Equal(4f, Scene.Health.Health);
            Assert.Equal(1f, Child<Image>(Scene.HealthBar, "Fill").fillAmount);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(HApi.Gameplay.IsLost);

            // Back on the track no landing is told, and the level waits for the input.
            Run(1f);
            Assert.Equal(0, landings);
            Assert.Equal(0, continued);
            Tap();
            Assert.Equal(1, continued);

            HApi.Development.InvokeCustomDevAction("Always continue");
            Scene.Health.Kill();
            Run(0.2f);
            Assert.False(HApi.Gameplay.IsLost);
            Assert.Equal(4f, Scene.Health.Health);
        }
    }
}
