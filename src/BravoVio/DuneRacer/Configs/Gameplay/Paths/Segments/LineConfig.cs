/*
 * Config for a straight segment whose only random value is its length. It implements IPartConfig
 * directly instead of deriving from PartConfig, so it has no group or probability settings.
 */
using BravoVio.DuneRacer.Configs.Common;
using BravoVio.DuneRacer.Configs.Gameplay.Paths.Parts;
using BravoVio.DuneRacer.Maths;
using BravoVio.DuneRacer.Paths.Data.Segments;
using UnityEngine;

namespace BravoVio.DuneRacer.Configs.Gameplay.Paths.Segments
{
    [CreateAssetMenu(menuName = "Dorrania/Config/Gameplay/Paths/Segments/LineConfig")]
    public class LineConfig : BaseConfig, IPartConfig<LineData>
    {
        #region Editor

        [SerializeField] private FloatRange length;

        #endregion

        public LineData GetRandom()
        {
            return new LineData 
            { 
                Length = length.GetRandom()
            };
        }
    }
}
