/*
 * Base for path part assets: stores group settings and level and progress probabilities, and
 * leaves generation of the part data to subclasses.
 */
using BravoVio.DuneRacer.Configs.Common;
using BravoVio.DuneRacer.Configs.Gameplay.Paths.Groups;
using BravoVio.DuneRacer.Configs.Gameplay.Paths.Probability;
using UnityEngine;

namespace BravoVio.DuneRacer.Configs.Gameplay.Paths.Parts
{
    public abstract class PartConfig<TData> : BaseConfig, IExtendedPartConfig<TData>
    {
        #region Editor

        [Header("Spawn Settings")]
        [SerializeField] private GroupConfig groupConfig;
        [SerializeField] private ProbabilityConfig probability;

        #endregion

        public GroupConfig GroupConfig => groupConfig;
        
        public float GetProbability(float level, float progress)
        {
            // Spawn weight is the product of both values, e.g. 0.5 for level and 0.4 for progress
            // gives 0.2; zero on either gives zero.
            return probability.LevelProbability.GetValue(level) * probability.ProgressProbability.GetValue(progress);
        }
        
        public abstract TData GetRandom();
    }
}
