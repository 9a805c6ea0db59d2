/*
 * Contract for objects that are set up by Init and later switched on by Activate.
 */
namespace BravoVio.DuneRacer.Paths.Activables
{
    public interface IActivable
    {
        void Init();

        void Activate();
    }
}
