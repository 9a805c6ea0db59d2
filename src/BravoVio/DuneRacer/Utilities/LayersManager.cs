namespace BravoVio.DuneRacer.Utilities
{
    /// <summary>
    /// Layer numbers; the project's collision matrix decides which of them meet. A car inside a
    /// loop moves from Default to WithinLoop, and a lost cart goes to Destroyed.
    /// </summary>
    public static class LayersManager
    {
        public const int Default = 0;
        public const int WithinLoop = 8;
        public const int Destroyed = 9;
        public const int PathBehind = 10;
        public const int PathBefore = 11;
    }
}
