using CalsaLio.API;
using UnityEngine;

namespace BravoVio.DuneRacer.Gameplay.Sound
{
    /// <summary>
    /// Plays the sounds of the game by type through the SDK's sound effects.
    /// </summary>
    public class SoundPlayer : MonoBehaviour
    {
        [Header("Settings")]
        [SerializeField]
        private SoundData[] sounds = default;

        /// <summary>
        /// Plays the type's next clip at its next pitch; a type with no data or no clip is silent.
        /// </summary>
        public void PlaySound(SoundData.SoundTypeEnum type)
        {
            this.Play(type, null);
        }

        public void PlayPitchedSound(SoundData.SoundTypeEnum type, float pitch)
        {
            this.Play(type, pitch);
        }

        private void Play(SoundData.SoundTypeEnum type, float? pitch)
        {
            foreach (var sound in this.sounds)
            {
                if (sound.Type != type)
                {
                    continue;
                }

                var clip = sound.GetNextClip();
                if (clip == null)
                {
                    return;
                }

                var source = HApi.Gameplay.PlaySfx(clip);
                source.pitch = pitch ?? sound.GetNextPitch();
                source.volume = sound.Volume;
                return;
            }
        }
    }
}
