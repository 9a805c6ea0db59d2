using BravoVio.DuneRacer.Configs.Gameplay.Paths.Groups;

namespace BravoVio.DuneRacer.Configs.Gameplay.Paths.Parts
{
    /// <summary>
    /// Adds a group config and a probability that depends on level and progress.
    /// </summary>
    public interface IExtendedPartConfig<out TData> : IPartConfig<TData>
    {
        GroupConfig GroupConfig { get; }

        float GetProbability(float level, float progress);
    }
}
