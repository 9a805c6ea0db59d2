/*
 * Part config that also supplies its group settings and a spawn weight for a given level and
 * progress.
 */
using BravoVio.DuneRacer.Configs.Gameplay.Paths.Groups;

namespace BravoVio.DuneRacer.Configs.Gameplay.Paths.Parts
{
    public interface IExtendedPartConfig<out TData> : IPartConfig<TData>
    {
        GroupConfig GroupConfig { get; }
        float GetProbability(float level, float progress);
    }
}
