/*
 * Declares one hook, ResetForContinue, for objects that must reset state when play continues.
 */
namespace BravoVio.DuneRacer.Gameplay.Common
{
    public interface IContinueAware
    {
        void ResetForContinue();
    }
}
