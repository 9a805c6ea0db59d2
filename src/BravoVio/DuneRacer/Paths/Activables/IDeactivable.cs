/*
 * Contract for objects that are set up by Init and later switched off by Deactivate.
 */
using UnityEngine;

namespace BravoVio.DuneRacer.Paths.Activables
{
    public interface IDeactivable
    {
        void Init();

        void Deactivate();
    }
}
