/*
 * Holds one sound type's serialized clips, volume and pitch list, and hands out the next clip and
 * the next pitch on each call. Two private cursors, both starting at -1, track the last index
 * used. Ordered and Ascending step forward with wraparound, Descending steps back, and the random
 * modes jump ahead by a non-zero step. Empty arrays give a null clip or a pitch of 1. Only the
 * pitch cursor can be reset, through ResetPitch.
 */
using System;
using System.ComponentModel;
using UnityEngine;
using Random = UnityEngine.Random;

namespace BravoVio.DuneRacer.Gameplay.Sound
{
    [Serializable]
    public class SoundData
    {
        private enum PitchOrderEnum
        {
            Ascending,
            Descending,
            Random
        }

        private enum PlayOrderEnum
        {
            Ordered,
            Random
        }

        #region Common

        [SerializeField]
        private SoundTypeEnum type = default;
        [SerializeField]
        private PlayOrderEnum playOrder = default;
        [SerializeField]
        private AudioClip[] clips = default;

        #endregion

        #region Pitch

        [SerializeField]
        private PitchOrderEnum pitchOrder = default;
        [SerializeField]
        private float[] pitches = default;

        #endregion

        [SerializeField]
        private float volume = 0.5f;

        /// <summary>
        /// Starting at -1 makes index 0 the first ordered clip and the first ascending pitch.
        /// </summary>
        private int currentClip = -1;
        private int currentPitch = -1;

        #region Properties

        public SoundTypeEnum Type
        {
            get
            {
                return this.type;
            }
        }

        public float Volume
        {
            get
            {
                return this.volume;
            }
        }

        /// <summary>
        /// The setter swaps the array without touching the pitch cursor.
        /// </summary>
        public float[] Pitches
        {
            get
            {
                return this.pitches;
            }
            set
            {
                this.pitches = value;
            }
        }

        #endregion

        #region Clips Logic

        public AudioClip GetNextClip()
        {
            switch (this.playOrder)
            {
                case PlayOrderEnum.Ordered:
                    return this.GetNextOrderedClip();
                case PlayOrderEnum.Random:
                    return this.GetNextRandomClip();

                default:
                    // Reached only for enum values outside the declared members, such as bad
                    // serialized data.
                    throw new InvalidEnumArgumentException();
            }
        }

        private AudioClip GetNextOrderedClip()
        {
            if (this.clips.Length <= 0)
            {
                return null;
            }

            this.currentClip++;
            // With 3 clips, the indices run 0, 1, 2, 0 and so on.
            this.currentClip %= this.clips.Length;

            return this.clips[this.currentClip];
        }

        private AudioClip GetNextRandomClip()
        {
            if (this.clips.Length <= 0)
            {
                return null;
            }

            // The step is 1 to Length-1, never zero, so with 4 clips the next clip is one to three
            // places ahead and never the same clip.
            this.currentClip += Random.Range(1, this.clips.Length);
            // From the starting -1, the first random pick with 4 clips lands on index 0 to 2,
            // never on the last clip.
            this.currentClip %= this.clips.Length;

            return this.clips[this.currentClip];
        }

        #endregion

        #region Pitch Logic

        public float GetNextPitch()
        {
            switch (this.pitchOrder)
            {
                case PitchOrderEnum.Ascending:
                    return this.GetNextAscendingPitch();
                case PitchOrderEnum.Descending:
                    return this.GetNextDescendingPitch();
                case PitchOrderEnum.Random:
                    return this.GetNextRandomPitch();

                default:
                    throw new InvalidEnumArgumentException();
            }
        }

        private float GetNextAscendingPitch()
        {
            if (this.pitches.Length <= 0)
            {
                return 1f;
            }

            this.currentPitch++;
            this.currentPitch %= this.pitches.Length;

            return this.pitches[this.currentPitch];
        }

        private float GetNextDescendingPitch()
        {
            if (this.pitches.Length <= 0)
            {
                return 1f;
            }

            this.currentPitch--;
            // From -1 the cursor drops to -2 and jumps to the last index, so the first descending
            // pitch is the last entry; with 3 pitches the sequence is 2, 1, 0, 2.
            if (this.currentPitch < 0)
            {
                this.currentPitch = this.pitches.Length - 1;
            }

            return this.pitches[this.currentPitch];
        }

        private float GetNextRandomPitch()
        {
            if (this.pitches.Length <= 0)
            {
                return 1f;
            }

            // With a single pitch, Random.Range(1, 1) returns 1, the step wraps to index 0, and
            // that pitch is returned every time.
            this.currentPitch += Random.Range(1, this.pitches.Length);
            this.currentPitch %= this.pitches.Length;

            return this.pitches[this.currentPitch];
        }

        public void ResetPitch()
        {
            // After this, the next ascending pitch is the first entry and the next descending
            // pitch is the last.
            this.currentPitch = -1;
        }

        #endregion

        /// <summary>
        /// Unity stores enum fields as their integer values, so the explicit numbers keep
        /// serialized sound types mapped even if members are added or reordered.
        /// </summary>
        public enum SoundTypeEnum
        {
            // landings
            SimpleLanding = 0,
            PerfectLanding = 1,
            CrashLanding = 2,

            // gameplay
            TrolleyEngine = 20,
            CurrencyCollected = 30,

            // game
            CountDownOne = 40,
            CountDownTwo = 41,
            CountDownThree = 42,
            CountDownGo = 43,

            // finish
            FinishVictory = 50,
            FinishFailure = 51,

            // positions
            PositionGained = 60,
            PositionLost = 61
        }
    }
}
