/*
 * Keeps TItem instances in two lists: items holds those ready for reuse and spawned holds those
 * handed out. FetchNext takes from items or, when it is empty, creates a new one through the
 * factory; Return moves items back. Subclasses hook Init on creation, SetUp on every fetch and
 * CleanUp on every return. Init(factory) must run before FetchNext, since creation goes through
 * the factory.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace BravoVio.DuneRacer.Common.Factories
{
    public class BaseItemPool<TItem> : IItemPool<TItem>
    {
        #region Public Fields

        public UnityAction<TItem> OnItemSpawned;
        public UnityAction<TItem> OnItemReturned;

        #endregion
        #region Private Fields

        /// <summary>
        /// Only the count created up front; the pool grows past it on demand.
        /// </summary>
        private readonly int startPoolSize;

        protected readonly List<TItem> items;
        protected readonly List<TItem> spawned;

        private IItemFactory<TItem> itemFactory;

        #endregion


        protected BaseItemPool(int startPoolSize)
        {
            this.startPoolSize = startPoolSize;

            items = new List<TItem>(startPoolSize);
            spawned = new List<TItem>();
        }

        public void Init(IItemFactory<TItem> newItemFactory)
        {
            itemFactory = newItemFactory;

            //populate with starting items
            for(int i = 0; i < startPoolSize; i++)
            {
                // Prefilled items go through Init(TItem) but not SetUp, which runs only when an
                // item is fetched.
                items.Add(Create());
            }
        }

        public virtual void OnEnable()
        { }

        public virtual void OnDisable()
        { }

        public void Clean()
        {
            // Clears only the lists; the item objects themselves are left as they are.
            items.Clear();
            spawned.Clear();
        }

        public TItem FetchNext()
        {
            //return item
            if(items.Count > 0)
            {
                // Takes from the front while returns append at the end, so items are reused in
                // first-in first-out order.
                TItem next = items[0];
                spawned.Add(next);
                items.RemoveAt(0);

                SetUp(next);

                OnItemSpawned?.Invoke(next);

                return next;
            }

            //create item
            TItem item = Create();
            spawned.Add(item);
            SetUp(item);
            OnItemSpawned?.Invoke(item);

            return item;
        }

        private TItem Create()
        {
            TItem item = itemFactory.Create();
            Init(item);

            return item;
        }

        protected virtual void Init(TItem item)
        { }
        protected virtual void SetUp(TItem item)
        { }

        /// <summary>
        /// Cleans up every item before appending them; unlike the single-item overload, it does not
        /// raise OnItemReturned.
        /// </summary>
        public void Return(TItem[] itemsToReturn)
        {
            CleanUp(itemsToReturn);
            items.AddRange(itemsToReturn);

            foreach(TItem item in itemsToReturn)
            {
                // List.Remove drops only the first match and ignores items not in spawned.
                spawned.Remove(item);
            }
        }

        public void Return(TItem item)
        {
            CleanUp(item);
            // There is no duplicate check, so returning the same item twice adds it to items
            // twice.
            items.Add(item);
            spawned.Remove(item);

            OnItemReturned?.Invoke(item);
        }

        /// <summary>
        /// Default batch cleanup delegates to the per-item overload, so subclasses may override
        /// either one.
        /// </summary>
        protected virtual void CleanUp(IEnumerable<TItem> itemsToCleanUp)
        {
            foreach(TItem item in itemsToCleanUp)
            {
                CleanUp(item);
            }
        }

        protected virtual void CleanUp(TItem item)
        { }
    }
}
