/*
 * Asset pairing two value ranges, one read by level and one by progress, that PartConfig
 * multiplies into a spawn weight.
 */
using BravoVio.DuneRacer.Configs.Common;
using BravoVio.DuneRacer.Maths;
using UnityEngine;

namespace BravoVio.DuneRacer.Configs.Gameplay.Paths.Probability
{
    [CreateAssetMenu(menuName = "Dorrania/Config/Gameplay/Paths/Probability/ProbabilityConfig")]
    public class ProbabilityConfig : BaseConfig
    {
        public ExtendedFloatRange LevelProbability;
        public ExtendedFloatRange ProgressProbability;
    }
}
