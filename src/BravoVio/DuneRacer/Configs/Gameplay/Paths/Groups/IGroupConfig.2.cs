using UnityEngine;

namespace BravoVio.DuneRacer.Configs.Gameplay.Paths.Groups
{
    /// <summary>
    /// Plain read-only settings; this contract enforces no range on any of them.
    /// </summary>
    public interface IGroupConfig
    {
        int Group { get; }
        int Interval { get; }
        int MaxCount { get; }
    }
}
