/*
 * On Start, plays the configured music clip through HApi.Gameplay.PlayMusic and applies the
 * configured volume and pitch to the source it returns.
 */
using CalsaLio.API;
using UnityEngine;

namespace BravoVio.DuneRacer.Gameplay.Sound
{
    public class MusicController : MonoBehaviour
    {
        [SerializeField]
        private MusicData musicData = default;

        #region UNITY

        private void Start()
        {
            var musicSource = HApi.Gameplay.PlayMusic(this.musicData.Clip);
            musicSource.volume = this.musicData.Volume;
            musicSource.pitch = this.musicData.Pitch;
        }

        #endregion
    }
}
