/*
 * Contract for named developer actions keyed by string; actions can be added, removed, or read all
 * together as a dictionary.
 */
using System.Collections.Generic;
using UnityEngine.Events;

namespace CalsaLio.Development.API.Models
{
    public interface IDevCustomActionsModel
    {
        Dictionary<string, UnityAction> GetCustomActions();

        void AddCustomAction(string name, UnityAction action);

        void RemoveCustomAction(string name);
    }   
}
