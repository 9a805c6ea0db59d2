/*
 * Describes a slope as length, height and stiffness ranges; GetRandom draws each independently
 * into SlopeData. It does not implement IPartConfig; HillConfig samples an array of these to build
 * a hill, one SlopeData per entry.
 */
using BravoVio.DuneRacer.Configs.Common;
using BravoVio.DuneRacer.Configs.Gameplay.Paths.Parts;
using BravoVio.DuneRacer.Maths;
using BravoVio.DuneRacer.Paths.Data.Parts;
using UnityEngine;

namespace BravoVio.DuneRacer.Configs.Gameplay.Paths.Segments
{
    [CreateAssetMenu(menuName = "Dorrania/Config/Gameplay/Paths/Segments/SlopeConfig")]
    public class SlopeConfig : BaseConfig
    {
        #region Editor

        [Header("Part Settings")]
        [SerializeField] private FloatRange length;
        [SerializeField] private FloatRange height;
        [SerializeField] private FloatRange stiffness;

        #endregion

        public SlopeData GetRandom()
        {
            return new SlopeData 
            { 
                Length = length.GetRandom(), 
                Height = height.GetRandom(), 
                Stiffness = stiffness.GetRandom(),
            };
        }
    }
}
