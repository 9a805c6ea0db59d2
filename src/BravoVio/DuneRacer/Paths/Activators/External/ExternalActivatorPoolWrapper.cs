/*
 * Creatable asset that, when the wrapper's Init runs, builds one ExternalActivatorPool sized by
 * the serialized start size. Factories reach that pool through the wrapper's Item.
 */
using BravoVio.DuneRacer.Gameplay.Currencies;
using BravoVio.DuneRacer.Common.Wrappers;
using UnityEngine;

namespace BravoVio.DuneRacer.Paths.Activators.External
{
    [CreateAssetMenu(menuName = "Dorrania/Wrappers/Paths/Activators/External/External Activator Pool", fileName = "External Activator Pool")]
    public class ExternalActivatorPoolWrapper : ScriptableObjectWrapper<ExternalActivatorPool>
    {
        [SerializeField]
        private int startPoolSize;

        protected override void Init()
        {
            item = new ExternalActivatorPool(startPoolSize);
        }
    }
}
