/*
 * Checks how SoundData picks its next clip and pitch under each order setting. Fields are written
 * as the inspector would set them, with the private order enums reached by reflection, and Next
 * gathers a run of picks from one method.
 */
using System;
using System.Reflection;
using BravoVio.DuneRacer.Gameplay.Sound;
using UnityEngine;
using Xunit;
using Random = UnityEngine.Random;

namespace DuneRacer.Tests.Rules
{
    public class SoundDataTests
    {
        /// <summary>
        /// Four named clips; each sound takes the first clipCount of them.
        /// </summary>
        private readonly AudioClip[] clips = { new AudioClip { name = "a" }, new AudioClip { name = "b" }, new AudioClip { name = "c" }, new AudioClip { name = "d" } };

        /// <summary>
        /// Sound data as the inspector leaves it; the orders are private enums.
        /// </summary>
        private SoundData Sound(string playOrder, string pitchOrder, int clipCount, params float[] pitches)
        {
            var sound = new SoundData();
            // GetNestedType with NonPublic finds the private enum, and Enum.Parse turns the given
            // name into its value; an unknown name throws.
            EngineHost.Set(sound, "playOrder", Enum.Parse(typeof(SoundData).GetNestedType("PlayOrderEnum", BindingFlags.NonPublic), playOrder));
            EngineHost.Set(sound, "pitchOrder", Enum.Parse(typeof(SoundData).GetNestedType("PitchOrderEnum", BindingFlags.NonPublic), pitchOrder));
            // The range makes a new array holding the first clipCount clips, so each sound has its
            // own array.
            EngineHost.Set(sound, "clips", clips[..clipCount]);
            sound.Pitches = pitches;
            return sound;
        }

        private static T[] Next<T>(int count, Func<T> next)
        {
            var values = new T[count];
            for (int i = 0; i < count; i++)
            {
                values[i] = next();
            }
            return values;
        }

        [Fact]
        public void OrderedClipsAndAscendingOrDescendingPitchesWrapAndResetToTheirStart()
        {
            SoundData up = Sound("Ordered", "Ascending", 3, 1f, 1.1f, 1.2f);
            // down has no clips but three pitches; empty has neither.
            SoundData down = Sound("Ordered", "Descending", 0, 1f, 1.1f, 1.2f);
            SoundData empty = Sound("Ordered", "Descending", 0);

            // Ordered clips wrap back to the first after the third, and ascending pitches run 1,
            // 1.1, 1.2 and then wrap.
            Assert.Equal(new[] { clips[0], clips[1], clips[2], clips[0] }, Next(4, up.GetNextClip));
            Assert.Equal(new[] { 1f, 1.1f, 1.2f, 1f, 1.1f }, Next(5, up.GetNextPitch));
            Assert.Equal(new[] { 1.2f, 1.1f, 1f, 1.2f }, Next(4, down.GetNextPitch));
            // After ResetPitch, ascending starts again at the first pitch and descending at the
            // last.
            up.ResetPitch();
            down.ResetPitch();
            Assert.Equal(new[] { 1f, 1.2f }, new[] { up.GetNextPitch(), down.GetNextPitch() });
            // With no clips the next clip is null, and with no pitches the next pitch is 1.
            Assert.Null(down.GetNextClip());
            Assert.Equal(1f, empty.GetNextPitch());
        }

        [Fact]
        public void RandomOrdersStepAnyPlaceAheadAndNeverRepeat()
        {
            // A fixed seed makes the run of random picks the same each time.
            Random.InitState(3);
            float[] pitches = { 1f, 2f, 3f, 4f };
            SoundData random = Sound("Random", "Random", 4, pitches);
            SoundData pair = Sound("Random", "Random", 2, 1f, 2f);
            int lastClip = -1, lastPitch = -1;
            var steps = new bool[4];

            for (int i = 0; i < 40; i++)
            {
                int clip = Array.IndexOf(clips, random.GetNextClip());
                int pitch = Array.IndexOf(pitches, random.GetNextPitch());
                // Each step is how far ahead the new index lies, counted around four places, so a
                // step of 0 would be a repeat.
                int clipStep = (clip - lastClip + 4) % 4, pitchStep = (pitch - lastPitch + 4) % 4;
                Assert.InRange(clipStep, 1, 3);
                Assert.InRange(pitchStep, 1, 3);
                steps[clipStep] = steps[pitchStep] = true;
                lastClip = clip;
                lastPitch = pitch;
            }
            // Over 40 picks, steps of 1, 2 and 3 all appear, so the next index is not always the
            // following one.
            Assert.True(steps[1] && steps[2] && steps[3]);
            // With two entries and no repeats, random order has to alternate.
            Assert.Equal(new[] { clips[0], clips[1], clips[0] }, Next(3, pair.GetNextClip));
            Assert.Equal(new[] { 1f, 2f, 1f }, Next(3, pair.GetNextPitch));
        }
    }
}
