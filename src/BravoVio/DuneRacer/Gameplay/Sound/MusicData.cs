using System;
using UnityEngine;

namespace BravoVio.DuneRacer.Gameplay.Sound
{
    /// <summary>
    /// The music track with the volume and pitch it plays at.
    /// </summary>
    [Serializable]
    public class MusicData
    {
        public AudioClip Clip;
        public float Volume = 1f;
        public float Pitch = 1f;
    }
}
