/*
 * Registers two developer actions with HApi.Development. One flips alwaysContinue, which
 * GameplayController.EndGame reads through AlwaysContinue. The other calls Deactivate on every
 * Deactivable found in the scene.
 */
using CalsaLio.API;
using UnityEngine;
using UnityEngine.Events;

namespace BravoVio.DuneRacer.Customizing
{
    public class GameCustomizing : MonoBehaviour
    {
        [SerializeField]
        private bool alwaysContinue;

        private UnityAction onAlwaysContinueClicked;
        private UnityAction onGreenScreenClicked;
        
        public bool AlwaysContinue { get { return alwaysContinue; } }

        private void Start()
        {
            // OnEnable runs before Start, so the delegates already hold the handlers when they are
            // passed. Delegates are immutable, so later changes to these fields in OnDisable or
            // OnEnable do not alter what was registered.
            HApi.Development.AddCustomDevAction("Always continue", onAlwaysContinueClicked);
            HApi.Development.AddCustomDevAction("Green screen", onGreenScreenClicked);
        }

        private void OnEnable()
        {
            onAlwaysContinueClicked += ProcessAlwaysContinueClicked;
            onGreenScreenClicked += ProcessGreenScreenClicked;
        }

        private void OnDisable()
        {
            onAlwaysContinueClicked -= ProcessAlwaysContinueClicked;
            onGreenScreenClicked -= ProcessGreenScreenClicked;
        }

        private void ProcessAlwaysContinueClicked()
        {
            alwaysContinue = !alwaysContinue;
        }

        private void ProcessGreenScreenClicked()
        {
            // FindObjectsOfType returns only active objects, so inactive Deactivables are skipped.
            var deactivables = FindObjectsOfType<Deactivable>();
            foreach (var deactivable in deactivables)
            {
                deactivable.Deactivate();
            }
        }
    }
}
