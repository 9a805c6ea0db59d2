/*
 * Shared asset base, so one field can hold any join point provider wrapper.
 */
namespace BravoVio.DuneRacer.Paths.Points
{
    public abstract class JoinPointsProviderWrapper : Common.Wrappers.ScriptableObjectWrapper<IJoinPointsProvider>
    {
    }
}
