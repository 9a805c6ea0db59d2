/*
 * Contract that builds a Part from a start position and typed PartData.
 */
using BravoVio.DuneRacer.Paths.Data.Parts;
using UnityEngine;

namespace BravoVio.DuneRacer.Paths.Parts.Initializers
{
    public interface IPartInitializer<TData> where TData : PartData
    {
        Part Create(Vector3 start, TData data);
    }
}
