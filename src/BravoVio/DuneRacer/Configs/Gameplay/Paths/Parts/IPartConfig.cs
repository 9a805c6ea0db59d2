/*
 * Produces a random instance of its part data; covariant in TData.
 */
namespace BravoVio.DuneRacer.Configs.Gameplay.Paths.Parts
{
    public interface IPartConfig<out TData>
    {
        TData GetRandom();        
    }
}
