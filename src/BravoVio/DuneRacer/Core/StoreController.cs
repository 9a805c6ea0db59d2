/*
 * Keeps one skin entry in step with HApi's economy. The entry is initialised at Start. Then every
 * item activation whose category matches the entry's name updates the asset by item id and runs
 * the entry's post-update coroutine. Activations in any other category only log a warning.
 */
using CalsaLio.API;
using BravoVio.DuneRacer.Configs.Store.Entries;
using UnityEngine;

namespace BravoVio.DuneRacer.Core
{
    public class StoreController : MonoBehaviour
    {
        [SerializeField]
        private SkinEntryConfig skin;

        private bool isQuitting;

        private void Start()
        {
            skin.Init();

            // The subscription is made after Init, so the handler never sees an uninitialised
            // entry.
            HApi.Economy.OnCustomizationItemActivated += ProcessItemActivated;
        }

        private void OnApplicationQuit()
        {
            isQuitting = true;
        }

        private void OnDestroy()
        {
            if (!isQuitting)
            {
                HApi.Economy.OnCustomizationItemActivated -= ProcessItemActivated;
            }
        }

        private void ProcessItemActivated(CustomizationID selected)
        {
            if (skin.CategoryName.Equals(selected.categoryID))
            {
                skin.UpdateAsset(selected.itemID);
                // The coroutine runs on this component, so it stops if this object is disabled or
                // destroyed.
                StartCoroutine(skin.PostUpdate());
            }
            else
            {
                Debug.LogWarning("Invalid category: " + selected.categoryID);
            }
        }
    }
}
