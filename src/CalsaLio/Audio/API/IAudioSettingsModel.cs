/*
 * Contract for sound effect and music on/off settings; each switch method saves by default unless
 * save is passed as false.
 */
namespace CalsaLio.Audio.API
{
    public interface IAudioSettingsModel
    {
        void Init();

        void SwitchSfx(bool mode, bool save = true);
        void SwitchMusic(bool mode, bool save = true);

        bool SfxEnabled { get; }
        bool MusicEnabled { get; }
    }
}
