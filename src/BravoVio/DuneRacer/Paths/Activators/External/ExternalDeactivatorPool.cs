/*
 * Pools ExternalDeactivator components and adds one step to each base pool hook: the component is
 * enabled in Init and SetUp and disabled in CleanUp.
 */
using BravoVio.DuneRacer.Common.Factories;
using UnityEngine;

namespace BravoVio.DuneRacer.Paths.Activators.External
{
    public class ExternalDeactivatorPool : BaseItemPool<ExternalDeactivator>
    {
        public ExternalDeactivatorPool(int startPoolSize) : base(startPoolSize)
        {
        }

        protected override void Init(ExternalDeactivator item)
        {
            base.Init(item);
            item.enabled = true;
        }

        protected override void SetUp(ExternalDeactivator item)
        {
            base.SetUp(item);
            item.enabled = true;
        }

        /// <summary>
        /// base.CleanUp runs first, then the component is disabled, so a pooled deactivator stays
        /// inert until SetUp enables it again.
        /// </summary>
        protected override void CleanUp(ExternalDeactivator item)
        {
            base.CleanUp(item);
            item.enabled = false;
        }
    }
}
