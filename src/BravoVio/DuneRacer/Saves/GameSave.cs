using System;
using System.Collections.Generic;

namespace BravoVio.DuneRacer.Saves
{
    /// <summary>
    /// The game's own save, kept by the SDK: the path level and the parts made so far in it.
    /// </summary>
    [Serializable]
    public class GameSave
    {
        public int Level;
        public List<StoredPartData> StoredPath = new List<StoredPartData>();
    }
}
