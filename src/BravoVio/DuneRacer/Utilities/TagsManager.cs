namespace BravoVio.DuneRacer.Utilities
{
    /// <summary>
    /// Tag names as set on the objects in the scenes and prefabs.
    /// </summary>
    public static class TagsManager
    {
        public const string Player = "Player";
        public const string Lava = "Lava";
    }
}
