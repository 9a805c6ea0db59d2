/*
 * Base asset exposing a TItem through Item. The subclass's Init, which assigns item, runs when the
 * asset is enabled or on first access while item is still null.
 */
using UnityEngine;

namespace BravoVio.DuneRacer.Common.Wrappers
{
    public abstract class ScriptableObjectWrapper<TItem> : ScriptableObject
    {
        #region Public Properties    
        
        public TItem Item
        {
            get
            {
                if(item == null)
                {
                    Init();
                }

                return item;
            }
        }

        #endregion
        #region Protected Fields

        [SerializeField] protected TItem item;

        #endregion

        protected abstract void Init();


        /// <summary>
        /// OnEnable runs when the asset loads, so item usually exists before any caller reads Item.
        /// </summary>
        private void OnEnable()
        {
            if(item == null)
            {
                Init();
            }
        }
    }
}
