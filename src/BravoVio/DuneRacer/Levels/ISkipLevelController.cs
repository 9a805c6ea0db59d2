/*
 * Answers whether a level may be skipped on finish or death, fed by finish results and death
 * reports, and exposes a GamesBeforeSkip count.
 */
namespace BravoVio.DuneRacer.Levels
{
    public interface ISkipLevelController
    {
        int GamesBeforeSkip { get; }

        bool CanSkipLevelOnFinish();
        bool CanSkipLevelOnDeath();

        void ProcessLevelFinished(bool success);
        void ProcessPlayerDied();
    }
}
