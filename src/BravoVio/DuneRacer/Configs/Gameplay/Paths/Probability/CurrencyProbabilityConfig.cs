/*
 * Probability asset whose progress values are scaled by the remote CurrencyProbabilityRatio; Init
 * applies the scale once and Reset undoes it.
 */
using CalsaLio;
using CalsaLio.API;
using UnityEngine;

namespace BravoVio.DuneRacer.Configs.Gameplay.Paths.Probability
{
    [CreateAssetMenu(menuName = "Dorrania/Config/Gameplay/Paths/Probability/CurrencyProbabilityConfig")]
    public class CurrencyProbabilityConfig : ProbabilityConfig
    {
        /// <summary>
        /// Lets repeated Init calls scale only once and Reset undo only a scale that was applied.
        /// </summary>
        private bool initialized;
        
        public void Init()
        {
            if(!initialized)
            {
                initialized = true;
            
                var config = HApi.Utils.GetConfig<GameCustomConfig>();
                ProgressProbability.Multiply(config.CurrencyProbabilityRatio);
            }
        }

        public void Reset()
        {  
            if(initialized)
            {
                initialized = false;
            
                var config = HApi.Utils.GetConfig<GameCustomConfig>();
                // Divides by the ratio read now, e.g. ratio 2 then 1/2 restores the values if the
                // remote ratio has not changed in between.
                ProgressProbability.Multiply(1 / config.CurrencyProbabilityRatio);
            }
        }
    }
}
