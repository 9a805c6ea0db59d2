/*
 * Puts a run back into a playable state by placing the trolley bodies at the first path segment
 * and calling ResetForContinue on every active IContinueAware object. Prepare does only that, for
 * a fresh start. ResetForContinue first rebuilds the path and currency at the lead trolley's x
 * position, then repeats those steps and resets the time scale. Both are coroutines that wait one
 * frame before each step.
 */
using System.Collections;
using System.Linq;
using BravoVio.DuneRacer.Gameplay.Common;
using BravoVio.DuneRacer.Paths;
using BravoVio.DuneRacer.Paths.Currencies;
using UnityEngine;

namespace BravoVio.DuneRacer.Core
{
    public class ContinueController : MonoBehaviour
    {
        #region Editor

        [Header("Settings")]
        [SerializeField] private Vector3 startOffset;
        [SerializeField] private Vector3 trolleySpacing;

        [Header("Dependencies")]
        [SerializeField] private PathController pathController;
        [SerializeField] private TimeScaleController timeScaleController;
        [SerializeField] private CurrencyPoolWrapper currencyPoolWrapper;
        [SerializeField] private Rigidbody2D[] trolleyBodies;

        #endregion

        public IEnumerator Prepare()
        {
            // Each yield defers the next step by one frame.
            yield return null;
            InitPlayerPosition();

            yield return null;
            ResetChildren();
        }

        public IEnumerator ResetForContinue()
        {
            // Must come first, because InitPlayerPosition reads pathController.FirstPart after the
            // rebuild.
            RebuildPath();

            yield return null;
            InitPlayerPosition();

            yield return null;
            ResetChildren();

            ResetTimeScale();
        }

        private void RebuildPath()
        {          
            // trolleyBodies[0] is the reference body; an empty array throws here.
            pathController.RebuildForContinue(trolleyBodies[0].position.x);
            currencyPoolWrapper.Item.ResetToPosition(trolleyBodies[0].position);
        }

        private void InitPlayerPosition()
        {
            var part = pathController.FirstPart;
            var segment = part.FirstSegment;

            for(int i = 0; i < trolleyBodies.Length; i++)
            {
                var currentBody = trolleyBodies[i];
                // Bodies line up behind one another, e.g. trolleySpacing (2,0,0) puts body 2 four
                // units lower in x than body 0.
                currentBody.position = segment.RealPosition + startOffset - i * trolleySpacing;
            }
        }

        private void ResetChildren()
        {
            // Searches all active MonoBehaviours on every call, so inactive objects are not reset.
            var resetableChildren = FindObjectsOfType<MonoBehaviour>().OfType<IContinueAware>();

            foreach (var child in resetableChildren)
            {
                child.ResetForContinue();
            }
        }

        private void ResetTimeScale()
        {
            timeScaleController.ResetForContinue();
        }
    }
}
