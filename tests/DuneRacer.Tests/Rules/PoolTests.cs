/*
 * Builds a currency pool by hand: a pool wrapper asset with a start size of 2, an inactive holder
 * with one coin template, and an inactive factory whose private fields are set before it is
 * switched on. The test then fetches and returns coins, counting the live coin controllers and
 * checking each coin's enabled flag and its animator's shown bool.
 */
using System.Collections.Generic;
using BravoVio.DuneRacer.Gameplay.Currencies;
using BravoVio.DuneRacer.Paths.Currencies;
using UnityEngine;
using Xunit;

namespace DuneRacer.Tests.Rules
{
    public class PoolTests : FreshWorld
    {
        [Fact]
        public void PoolHandsOutItsMadeItemsShownGrowsWhenEmptyAndTakesItemsBackHidden()
        {
            var wrapper = EngineHost.LoadAsset<CurrencyPoolWrapper>(w => EngineHost.Set(w, "startPoolSize", 2));
            var prefabs = new GameObject("Prefabs");
            // The holder stays inactive; the count of 2 below shows that the template coin is not
            // counted among the pool's coins.
            prefabs.SetActive(false);
            var coin = new GameObject("Coin");
            coin.transform.SetParent(prefabs.transform);
            coin.AddComponent<SoftCurrencyController>();
            var coins = new GameObject("Coins");
            coins.SetActive(false);
            var factory = coins.AddComponent<CurrencyFactory>();
            EngineHost.Set(factory, "parent", coins);
            EngineHost.Set(factory, "template", coin);
            EngineHost.Set(factory, "currencyPoolWrapper", wrapper);
            // Switching the factory on fills the pool to its start size before any fetch.
            coins.SetActive(true);
            CurrencyPool pool = wrapper.Item;
            var returned = new List<SoftCurrencyController>();
            pool.OnItemReturned += returned.Add;

            Assert.Equal(2, Object.FindObjectsOfType<SoftCurrencyController>().Length);
            SoftCurrencyController first = pool.FetchNext(), second = pool.FetchNext();
            Assert.Equal(2, Object.FindObjectsOfType<SoftCurrencyController>().Length);
            // The two coins made at the start are both out, so a third fetch makes a new coin.
            SoftCurrencyController third = pool.FetchNext();
            Assert.Equal(3, Object.FindObjectsOfType<SoftCurrencyController>().Length);
            Assert.Equal(3, new HashSet<SoftCurrencyController> { first, second, third }.Count);
            Assert.True(third.enabled && third.GetComponent<Animator>().GetBool("shown"));

            pool.Return(second);
            Assert.Equal(new[] { second }, returned);
            Assert.False(second.enabled || second.GetComponent<Animator>().GetBool("shown"));
            // The coin just returned is the next one handed out, and it comes back enabled.
            Assert.Same(second, pool.FetchNext());
            Assert.True(second.enabled);

            // The array overload takes the items back without the event, and they are reused in
            // the order they came back.
            pool.Return(new[] { third, first });
            Assert.Single(returned);
            Assert.False(third.enabled || first.enabled);
            // Third and first are handed out again in the order they were returned, before any new
            // coin is made, so the count stays at three.
            Assert.Same(third, pool.FetchNext());
            Assert.Same(first, pool.FetchNext());
            Assert.Equal(3, Object.FindObjectsOfType<SoftCurrencyController>().Length);
        }
    }
}
