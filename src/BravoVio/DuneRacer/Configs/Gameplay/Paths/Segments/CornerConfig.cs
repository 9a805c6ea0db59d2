/*
 * Describes a corner segment as length, height and stiffness ranges and samples each independently
 * into CornerData. JumpingRampConfig uses it for both of its ramps.
 */
using BravoVio.DuneRacer.Configs.Common;
using BravoVio.DuneRacer.Maths;
using BravoVio.DuneRacer.Paths.Data.Segments;
using UnityEngine;

namespace BravoVio.DuneRacer.Configs.Gameplay.Paths.Segments
{
    [CreateAssetMenu(menuName = "Dorrania/Config/Gameplay/Paths/Segments/CornerConfig")]
    public class CornerConfig : BaseConfig
    {
        public FloatRange Length;
        public FloatRange Height;
        public FloatRange Stiffness;

        public CornerData GetRandom()
        {
            return new CornerData
            {
                Length = Length.GetRandom(),
                Height = Height.GetRandom(),
                Stiffness = Stiffness.GetRandom()
            };
        }
    }
}
