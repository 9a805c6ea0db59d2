using System;
using System.Linq;
using BravoVio.DuneRacer.Maths;
using DuneRacer.Example;
using UnityEngine;
using Xunit;

namespace DuneRacer.Tests.Scenes
{
    /// <summary>
    /// The example's scene played as the example's user plays it: frames of 1/60 s, the finger on
    /// or off the screen.
    /// </summary>
    public abstract class SceneTest : FreshWorld
    {
        protected const float FrameTime = 1f / 60f;

        protected GameScene Scene;

        /// <summary>
        /// Builds the scene; a level length other than zero is set on the path's levels before the
        /// scene starts, so a level is short to drive.
        /// </summary>
        protected GameScene Build(float levelLength = 0f, int seed = 1, string skin = "classic")
        {
            Scene = new GameScene(seed);
            if (levelLength > 0f)
            {
                EngineHost.Set(Scene.PathLevelController, "levelLengths", new ExtendedFloatRange
                {
                    Keys = new FloatRange { Min = 0f, Max = 10f },
                    Values = new FloatRange { Min = levelLength, Max = levelLength },
                });
            }
            Scene.Start(skin);
            return Scene;
        }

        protected static void Run(float seconds, bool hold = false)
        {
            for (int i = 0; i < Mathf.RoundToInt(seconds / FrameTime); i++)
            {
                EngineHost.SetMouseButton(0, hold);
                EngineHost.Frame(FrameTime);
            }
        }

        /// <summary>
        /// Runs frames until the condition holds; fails the test when it does not within the time.
        /// </summary>
        protected static void RunUntil(Func<bool> condition, float maxSeconds, bool hold = false)
        {
            for (float time = 0f; !condition(); time += FrameTime)
            {
                Assert.True(time < maxSeconds, "not reached within " + maxSeconds + " s");
                EngineHost.SetMouseButton(0, hold);
                EngineHost.Frame(FrameTime);
            }
        }

        /// <summary>A touch of one frame, then the finger off for one.</summary>
        protected static void Tap()
        {
            Run(FrameTime, true);
            Run(FrameTime);
        }

        /// <summary>
        /// A tap, then the car is put on the start line just before the level start, which
        /// the countdown's autopilot reaches.
        /// </summary>
        protected void StartLevel()
        {
            bool started = false;
            Scene.LevelBegin.OnLevelStarted += () => started = true;
            // The game puts the car on the track a few frames after the scene starts.
            Run(0.1f);
            Tap();
            MoveTo(Scene.LevelStartActivator.transform.position.x - 2f);
            RunUntil(() => started, 2f);
        }

        /// <summary>Puts the car (and the carts it pulls) at x on flat track, speed kept.</summary>
        protected void MoveTo(float x, float height = 0f)
        {
            Scene.PlayerBody.position = new Vector2(x, 0.55f + height);
        }

        /// <summary>
        /// Carries the car along x at a steady 40 units a second, over whatever track lies there,
        /// as a kinematic body: the track and its coins are made and dropped as the car goes.
        /// </summary>
        protected void Glide(float toX, float height = 0f)
        {
            Scene.PlayerBody.isKinematic = true;
            while (Scene.PlayerBody.position.x < toX)
            {
                MoveTo(Scene.PlayerBody.position.x + 40f * FrameTime, height);
                Run(FrameTime);
            }
        }

        protected static T[] Active<T>() where T : Component => UnityEngine.Object.FindObjectsOfType<T>().ToArray();

        /// <summary>The component of an active child object of that name.</summary>
        protected static T Child<T>(Component parent, string name) where T : Component
        {
            return Active<T>().FirstOrDefault(c => c.transform.parent == parent.transform && c.name == name);
        }
    }
}
