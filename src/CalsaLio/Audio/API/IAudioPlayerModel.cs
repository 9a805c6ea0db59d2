/*
 * Plays sound effects, either from a clip or by SfxType, plays music, and returns the AudioSource
 * that is playing.
 */
using UnityEngine;

namespace CalsaLio.Audio.API
{
    public interface IAudioPlayerModel
    {
        AudioSource PlaySfx(AudioClip clip);
        AudioSource PlaySfx(SfxType sfxType);

        AudioSource PlayMusic(AudioClip clip);
    }
}
