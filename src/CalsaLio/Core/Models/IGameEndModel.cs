/*
 * Game-end contract holding a death reason and a death count, with TryEndGame taking an optional
 * reason.
 */
namespace CalsaLio.Core.Models
{
    public interface IGameEndModel
    {
        string DeathReason { get; set; }
        
        int DeathsDuringGameplayCount { get; set; }
        
        void TryEndGame(string reason = null);
    }
}
