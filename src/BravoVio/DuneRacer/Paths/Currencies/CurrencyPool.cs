/*
 * Pools SoftCurrencyController objects and turns collection into a one-unit soft currency reward.
 * Each item gets the collection handler in Init, is shown in SetUp and hidden in CleanUp. On
 * collection the pool credits the economy, takes the item back and then raises
 * OnSoftCurrencyCollected. OnDisable detaches the handler from pooled and spawned items before the
 * base pool's own teardown.
 */
using BravoVio.DuneRacer.Gameplay.Currencies;
using BravoVio.DuneRacer.Common.Factories;
using UnityEngine.Events;
using UnityEngine;

namespace BravoVio.DuneRacer.Paths.Currencies
{
    public class CurrencyPool : BaseItemPool<SoftCurrencyController>
    {
        public UnityAction<SoftCurrencyController> OnSoftCurrencyCollected;

        public CurrencyPool(int startPoolSize) : base(startPoolSize)
        {
        }

        protected override void Init(SoftCurrencyController item)
        {
            base.Init(item);
            // This is the only place the collection handler is attached, and OnDisable is the only
            // place it is detached.
            item.OnCollected += ProcessSoftCurrencyCollected;
        }

        protected override void SetUp(SoftCurrencyController item)
        {
            base.SetUp(item);
            item.Show();
        }

        protected override void CleanUp(SoftCurrencyController item)
        {
            base.CleanUp(item);
            item.Hide();
        }

        public override void OnDisable()
        {
            // Both the idle items and the spawned items carry the handler, so both collections are
            // walked. Null entries are skipped.
            foreach (var currency in items)
            {
                if(currency != null)
                {
                    currency.OnCollected -= ProcessSoftCurrencyCollected;
                }
            }

            foreach (var currency in spawned)
            {
                if (currency != null)
                {
                    currency.OnCollected -= ProcessSoftCurrencyCollected;
                }
            }

            base.OnDisable();
        }

        /// <summary>
        /// Return runs before the event is raised, so listeners receive an item that has already
        /// been handed back to the pool.
        /// </summary>
        private void ProcessSoftCurrencyCollected(SoftCurrencyController item)
        {
            CalsaLio.API.HApi.Economy.AddSoftCurrency(1);
            Return(item);
            OnSoftCurrencyCollected?.Invoke(item);
        }

        /// <summary>
        /// Hides spawned items whose x is less than the given position's x. It calls only Hide, not
        /// Return, so those items stay in spawned.
        /// </summary>
        public void ResetToPosition(Vector3 position)
        {
            foreach (var currency in spawned)
            {
                if(currency.transform.position.x < position.x)
                {
                    currency.Hide();
                }
            }
        }

        /// <summary>
        /// Hides every spawned item without returning any of them to the pool.
        /// </summary>
        public void Reset()
        {
            foreach (var currency in spawned)
            {
                currency.Hide();
            }
        }
    }
}
