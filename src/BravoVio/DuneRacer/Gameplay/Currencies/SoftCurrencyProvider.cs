/*
 * Spawns pooled currency pickups along a path part. One random roll against the probability, read
 * from the data at the part's start x, decides whether pickups spawn. If it passes, every listed
 * offset gets a pickup placed relative to the part's midpoint.
 */
using BravoVio.DuneRacer.Configs;
using BravoVio.DuneRacer.Paths.Currencies;
using BravoVio.DuneRacer.Paths.Parts;
using UnityEngine;

namespace BravoVio.DuneRacer.Gameplay.Currencies
{
    [CreateAssetMenu(menuName = "Dorrania/Wrappers/Paths/Currencies/Currency Provider", fileName = "Currency Provider")]
    public class SoftCurrencyProvider : ScriptableObject
    {
        [SerializeField] private CurrencyPoolWrapper currencyPoolWrapper;

        public void TrySpawnCurrencies(SoftCurrencyData data, Part part)
        {
            if (Random.value < data.Probability.GetValue(part.Start.x))
            {
                SpawnCurrencies(data, part);
            }
        }

        private void SpawnCurrencies(SoftCurrencyData data, Part part)
        {
            foreach (var position in data.Positions)
            {
                var controller = currencyPoolWrapper.Item.FetchNext();
                // Example: start (0,0,0), end (10,2,0) and offset (0,1,0) give the midpoint
                // (5,1,0) plus the offset, so (5,2,0).
                controller.transform.position = (part.Start + part.End) / 2 + position;
            }
        }
    }
}
