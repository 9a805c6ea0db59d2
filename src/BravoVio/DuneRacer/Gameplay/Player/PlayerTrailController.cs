/*
 * Wipes every point of the attached TrailRenderer when the game resets for a continue, so no trail
 * drawn before the reset remains; RequireComponent guarantees that GetComponent in Awake finds
 * one.
 */
using UnityEngine;
using Common = BravoVio.DuneRacer.Gameplay.Common;

namespace BravoVio.DuneRacer.Gameplay.Player
{
    [RequireComponent(typeof(TrailRenderer))]
    public class PlayerTrailController : MonoBehaviour, Common.IContinueAware
    {
        private TrailRenderer trailRenderer = default;

        #region UNITY

        private void Awake()
        {
            this.trailRenderer = this.GetComponent<TrailRenderer>();
        }

        #endregion

        #region Common.IContinueAware

        public void ResetForContinue()
        {
            this.trailRenderer.Clear();
        }

        #endregion
    }
}
