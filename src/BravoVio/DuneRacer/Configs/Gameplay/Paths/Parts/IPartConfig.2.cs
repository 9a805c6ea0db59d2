namespace BravoVio.DuneRacer.Configs.Gameplay.Paths.Parts
{
    /// <summary>
    /// Covariant in TData, so a config of derived data fits the base contract.
    /// </summary>
    public interface IPartConfig<out TData>
    {
        TData GetRandom();
    }
}
