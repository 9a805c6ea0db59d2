/*
 * Read-only access to a path part's group number, interval and maximum count.
 */
namespace BravoVio.DuneRacer.Configs.Gameplay.Paths.Groups
{
    public interface IGroupConfig
    {
        int Group { get; }
        int Interval { get; }
        int MaxCount { get; }           
    }
}
