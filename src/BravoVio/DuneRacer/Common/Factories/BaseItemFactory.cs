/*
 * Generic MonoBehaviour factory that clones a template under a parent and returns the requested
 * component. It owns a pool supplied by the subclass, initializing it in Awake and forwarding
 * enable, disable and destroy to it.
 */
using UnityEngine;

namespace BravoVio.DuneRacer.Common.Factories
{
    public abstract class BaseItemFactory<TItem> : MonoBehaviour, IItemFactory<TItem>
    {
        #region Editor

        [SerializeField] private GameObject parent;
        [SerializeField] private GameObject template;

        #endregion

        private IItemPool<TItem> itemPool;

        protected abstract IItemPool<TItem> GetItemPool();

        private void Awake()
        {
            // Init hands this factory to the pool, which creates its starting items through Create
            // right away, so template and parent must already be assigned.
            itemPool = GetItemPool();
            itemPool.Init(this);
        }

        private void OnEnable()
        {
            itemPool.OnEnable();
        }

        private void OnDisable()
        {
            itemPool.OnDisable();
        }

        private void OnDestroy()
        {
            itemPool.Clean();
        }

        public TItem Create()
        {
            GameObject obj = Instantiate(template, parent.transform);
            // GetComponent returns null when the clone has no TItem component.
            return obj.GetComponent<TItem>();
        }
    }
}
