/*
 * Returns soft currency items to their pool once the player has moved far enough past them. It
 * subscribes to the pool's spawn and return events to keep its own list of the items currently
 * out. Each frame it returns every listed item lying more than the margin behind the player on the
 * x axis.
 */
using System.Collections.Generic;
using BravoVio.DuneRacer.Gameplay.Currencies;
using UnityEngine;
using UnityEngine.Events;

namespace BravoVio.DuneRacer.Paths.Currencies
{
    public class CurrencyGarbageCollector : MonoBehaviour
    {
        [SerializeField]
        private float deactivateCurrencyMargin;
        [SerializeField]
        private Transform player;
        [SerializeField]
        private CurrencyPoolWrapper currencyPoolWrapper;

        /// <summary>
        /// Mirrors the items currently out of the pool. It is filled and emptied only by the two
        /// pool event handlers.
        /// </summary>
        private List<SoftCurrencyController> items;

        private void Awake()
        {
            items = new List<SoftCurrencyController>();
        }

        private void OnEnable()
        {
            currencyPoolWrapper.Item.OnItemSpawned += ProcessSoftCurrencySpawned;
            currencyPoolWrapper.Item.OnItemReturned += ProcessSoftCurrencyReturned;
        }

        private void OnDisable()
        {
            if(currencyPoolWrapper != null)
            {
                currencyPoolWrapper.Item.OnItemSpawned -= ProcessSoftCurrencySpawned;
                currencyPoolWrapper.Item.OnItemReturned -= ProcessSoftCurrencyReturned;
            }
        }

        private void ProcessSoftCurrencySpawned(SoftCurrencyController item)
        {
            items.Add(item);
        }

        private void ProcessSoftCurrencyReturned(SoftCurrencyController item)
        {
            items.Remove(item);
        }

        private void Update()
        {
            // The loop runs from the end so that removing an entry from items while the loop runs
            // does not shift the entries still to be visited.
            for (int i = items.Count - 1; i >= 0; i--)
            {
                var item = items[i];
                // With player x 10 and margin 5, an item at x 4.9 gives -5.1 and is returned. An
                // item at exactly x 5 gives -5 and stays.
                if (item.transform.position.x - player.position.x < -deactivateCurrencyMargin)
                {
                    currencyPoolWrapper.Item.Return(item);
                }
            }
        }
    }
}
