/*
 * Base component exposing a TItem through Item; when the serialized item is null on access, the
 * subclass's Init is called and must assign item.
 */
using UnityEngine;

namespace BravoVio.DuneRacer.Common.Wrappers
{
    public abstract class MonoBehaviourWrapper<TItem> : MonoBehaviour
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
    }
}
