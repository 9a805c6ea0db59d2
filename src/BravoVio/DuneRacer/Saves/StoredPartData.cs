using System;

namespace BravoVio.DuneRacer.Saves
{
    /// <summary>
    /// Rebuilds one random part the same way: the index of the part config that made it and the
    /// part's data as JSON.
    /// </summary>
    [Serializable]
    public class StoredPartData
    {
        public int ConfigIndex;
        public string Json;
    }
}
