/*
 * Template for part initializers: a subclass builds the part's geometry, and the base then asks
 * the currency provider to try spawning coins on that part using the data's currency settings.
 */
using BravoVio.DuneRacer.Paths.Data.Parts;
using BravoVio.DuneRacer.Gameplay.Currencies;
using UnityEngine;

namespace BravoVio.DuneRacer.Paths.Parts.Initializers
{
    public abstract class BasePartInitializer<TData> : IPartInitializer<TData> where TData : PartData
    {
        private readonly SoftCurrencyProvider softCurrencyProvider;

        protected BasePartInitializer(SoftCurrencyProvider softCurrencyProvider)
        {
            this.softCurrencyProvider = softCurrencyProvider;
        }

        /// <summary>
        /// The part must exist before currencies are spawned, because TrySpawnCurrencies receives
        /// it to place them.
        /// </summary>
        public Part Create(Vector3 start, TData data)
        {
            var part = CreateInternal(start, data);
            softCurrencyProvider.TrySpawnCurrencies(data.CurrencyData, part);
            return part;
        }

        protected abstract Part CreateInternal(Vector3 start, TData data);
    }
}
