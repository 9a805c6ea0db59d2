/*
 * Shows two edge indicators along the x axis: the left one for the nearest rival behind the player
 * and the right one for the nearest rival ahead. Level events flip a shared levelActive flag, and
 * each Update runs the same steps for each side. It finds the closest bot on that side, and if the
 * bot lies inside that side's distance band, it shows the scaled distance, race place, flag and
 * height. When no bot is on that side, the indicator points at the neighbouring place from
 * botsController, shows the display range's Max and takes its height from the path. Nothing is
 * shown outside an active level.
 */
using BravoVio.DuneRacer.Cameras;
using BravoVio.DuneRacer.Gameplay.Bots;
using BravoVio.DuneRacer.Gameplay.Player;
using BravoVio.DuneRacer.Levels;
using BravoVio.DuneRacer.Maths;
using BravoVio.DuneRacer.Paths;
using BravoVio.DuneRacer.Paths.Segments;

using UnityEngine;

namespace BravoVio.DuneRacer.Output.Indicators
{
    public class DistanceIndicators : MonoBehaviour
    {
        [SerializeField] private DistanceIndicatorsConfig config;
        [SerializeField] private DistanceIndicator leftIndicator;
        [SerializeField] private DistanceIndicator rightIndicator;
        [SerializeField] private LevelBeginController levelBeginController;
        [SerializeField] private LevelContinueController levelContinueController;
        [SerializeField] private LevelFinishController levelFinishController;
        [SerializeField] private PlayerHealthController playerHealthController;
        [SerializeField] private BotsController botsController;
        [SerializeField] private Transform player;
        [SerializeField] private PathController pathController;
        [SerializeField] private CameraDistanceController cameraDistanceController;

        /// <summary>
        /// Per-side distance bands. Max keeps the value set in Awake, while Min is rewritten each
        /// frame a bot is on that side; the no-bot path reads whatever Min was last stored.
        /// </summary>
        private FloatRange activeLeftBotDistanceRange;
        private FloatRange activeRightBotDistanceRange;

        /// <summary>
        /// False until the first start or continue event, and set false again on finish or player
        /// death. While it is false, Update hides both indicators.
        /// </summary>
        private bool levelActive;

        private void Awake()
        {
            // Until the first camera-scaled update, Min is the lower end of the configured Min
            // range; Max comes straight from config and is never changed afterwards.
            this.activeLeftBotDistanceRange = new FloatRange {Min = this.config.ActiveLeftBotDistanceMin.Min, Max = this.config.ActiveLeftBotDistanceMax};
            this.activeRightBotDistanceRange = new FloatRange {Min = this.config.ActiveRightBotDistanceMin.Min, Max = this.config.ActiveRightBotDistanceMax};
        }

        private void OnEnable()
        {
            this.levelBeginController.OnLevelStarted += this.ProcessLevelStarted;
            // Continuing a level reuses the start handler, so either event reopens the indicators.
            this.levelContinueController.OnLevelContinued += this.ProcessLevelStarted;
            this.levelFinishController.OnLevelFinished += this.ProcessLevelFinished;
            this.playerHealthController.OnPlayerDied += this.ProcessPlayerDied;
        }

        private void OnDisable()
        {
            // The null checks cover teardown, where the referenced controllers may already be
            // destroyed when this component is disabled.
            if (this.levelBeginController != null) this.levelBeginController.OnLevelStarted -= this.ProcessLevelStarted;
            if (this.levelContinueController != null) this.levelContinueController.OnLevelContinued -= this.ProcessLevelStarted;
            if (this.levelFinishController != null) this.levelFinishController.OnLevelFinished -= this.ProcessLevelFinished;
            if (this.playerHealthController != null) this.playerHealthController.OnPlayerDied -= this.ProcessPlayerDied;
        }

        private void ProcessLevelStarted()
        {
            this.levelActive = true;
        }

        private void ProcessLevelFinished(int level, bool victory)
        {
            this.levelActive = false;
        }

        private void ProcessPlayerDied()
        {
            this.levelActive = false;
        }

        private void Update()
        {
            this.UpdateLeftIndicator();
            this.UpdateRightIndicator();
        }

        private void UpdateLeftIndicator()
        {
            if (!this.levelActive)
            {
                this.leftIndicator.Shown = false;
                return;
            }

            int playerCurrentPosition = this.botsController.GetCurrentPosition();
            BotController closestLeftBot = this.GetTheClosestLeftBot();
            if (closestLeftBot == null)
            {
                this.UpdateLeftIndicator(playerCurrentPosition);
                return;
            }

            this.UpdateLeftIndicator(closestLeftBot, playerCurrentPosition);
        }

        /// <summary>
        /// Fallback when no bot is behind the player. The indicator is shown only while position is
        /// less than botsController.LastPosition, and it is hidden again if no bot comes back for
        /// index position - 1.
        /// </summary>
        private void UpdateLeftIndicator(int position)
        {
            this.leftIndicator.Shown = position < this.botsController.LastPosition;
            if (!this.leftIndicator.Shown) return;
            BotController bot = this.botsController.GetBotAtPosition(position - 1);
            if (bot == null)
            {
                this.leftIndicator.Shown = false;
                return;
            }

            // The distance is fixed at the rounded display Max (a Max of 199.6 shows 200), and
            // true is passed only in the two fallback paths.
            int maximalDistance = Mathf.RoundToInt(this.config.DistanceDisplayRange.Max);
            this.leftIndicator.UpdateDistance(maximalDistance, true);
            this.leftIndicator.UpdatePosition(position + 1);
            this.leftIndicator.SetFlag(bot.SkinConfig);

            // With no bot to follow, the height comes from the path segment at band Min behind the
            // player: a player at x 500 with a Min of 30 looks up x 470. Without a segment, the
            // player's own position is used.
            float offset = this.player.transform.position.x - this.activeLeftBotDistanceRange.Min;
            Segment segment = this.pathController.GetSegmentFor(offset);
            if (segment != null)
                this.leftIndicator.UpdateHeight(segment.RealPosition);
            else
                this.leftIndicator.UpdateHeight(this.player.transform.position);
        }

        /// <summary>
        /// Tracks a bot behind the player. Band Min is re-lerped from the configured Min range by
        /// the camera's orthographic size ratio, so the near edge of the band follows camera zoom.
        /// </summary>
        private void UpdateLeftIndicator(BotController bot, int position)
        {
            float cameraSizeRatio = this.cameraDistanceController.OrtographicSizeRatio;
            this.activeLeftBotDistanceRange.Min = this.config.ActiveLeftBotDistanceMin.Lerp(cameraSizeRatio);

            // Always positive, because the bot is strictly behind: a player at x 100 and a bot at
            // x 90 give 10.
            float currentDistance = this.player.position.x - bot.transform.position.x;

            // Outside the band, the indicator is hidden and nothing else is updated that frame.
            bool isIn = this.activeLeftBotDistanceRange.IsIn(currentDistance);
            this.leftIndicator.Shown = isIn;
            if (!isIn) return;

            // The distance's place in the band maps onto the display range, whose Max the fallback
            // shows.
            float distanceLerp = this.activeLeftBotDistanceRange.GetLerp(currentDistance);
            // With a band of 5..25, a distance of 10 sits at 0.25; on a display range of 0..200 a
            // linear Lerp gives 50.
            int distanceToDisplay = Mathf.RoundToInt(this.config.DistanceDisplayRange.Lerp(distanceLerp));
            this.leftIndicator.UpdateDistance(distanceToDisplay, false);
            // The bot behind is labelled one place after the player.
            this.leftIndicator.UpdatePosition(position + 1);
            this.leftIndicator.SetFlag(bot.SkinConfig);
            this.leftIndicator.UpdateHeight(bot.transform.position);
        }

        /// <summary>
        /// Among active bots strictly behind the player, keeps the one with the largest x, which is
        /// the nearest. A bot level with the player counts on neither side, and null comes back
        /// when none qualify.
        /// </summary>
        private BotController GetTheClosestLeftBot()
        {
            BotController closestBot = null;
            foreach (BotController bot in this.botsController.ActiveBots)
            {
                if (bot.transform.position.x >= this.player.position.x) continue;
                if (closestBot == null || closestBot.transform.position.x < bot.transform.position.x)
                {
                    closestBot = bot;
                }
            }

            return closestBot;
        }

        /// <summary>
        /// Mirror of the left side, for bots ahead of the player.
        /// </summary>
        private void UpdateRightIndicator()
        {
            if (!this.levelActive)
            {
                this.rightIndicator.Shown = false;
                return;
            }

            int playerCurrentPosition = this.botsController.GetCurrentPosition();
            BotController closestRightBot = this.GetTheClosestRightBot();
            if (closestRightBot == null)
            {
                this.UpdateRightIndicator(playerCurrentPosition);
                return;
            }

            this.UpdateRightIndicator(closestRightBot, playerCurrentPosition);
        }

        private void UpdateRightIndicator(int position)
        {
            // Fallback when no bot is ahead. The indicator is hidden when position is 1 or lower;
            // otherwise it asks for the bot at index position - 2 and labels it place position -
            // 1.
            this.rightIndicator.Shown = position > 1;
            if (!this.rightIndicator.Shown) return;
            BotController bot = this.botsController.GetBotAtPosition(position - 2);
            if (bot == null)
            {
                this.rightIndicator.Shown = false;
                return;
            }

            int maximalDistance = Mathf.RoundToInt(this.config.DistanceDisplayRange.Max);
            this.rightIndicator.UpdateDistance(maximalDistance, true);
            this.rightIndicator.UpdatePosition(position - 1);
            this.rightIndicator.SetFlag(bot.SkinConfig);

            // Looks up the segment at band Min ahead of the player, for example x 500 + 30 = 530.
            float offset = this.player.transform.position.x + this.activeRightBotDistanceRange.Min;
            Segment segment = this.pathController.GetSegmentFor(offset);
            if (segment != null)
                this.rightIndicator.UpdateHeight(segment.RealPosition);
            else
                this.rightIndicator.UpdateHeight(this.player.transform.position);
        }

        private void UpdateRightIndicator(BotController bot, int position)
        {
            float cameraSizeRatio = this.cameraDistanceController.OrtographicSizeRatio;
            this.activeRightBotDistanceRange.Min = this.config.ActiveRightBotDistanceMin.Lerp(cameraSizeRatio);

            // The sign is reversed from the left side, so a bot ahead also gives a positive
            // distance.
            float currentDistance = bot.transform.position.x - this.player.position.x;

            bool isIn = this.activeRightBotDistanceRange.IsIn(currentDistance);
            this.rightIndicator.Shown = isIn;
            if (!isIn) return;

            float distanceLerp = this.activeRightBotDistanceRange.GetLerp(currentDistance);
            int distanceToDisplay = Mathf.RoundToInt(this.config.DistanceDisplayRange.Lerp(distanceLerp));
            this.rightIndicator.UpdateDistance(distanceToDisplay, false);
            this.rightIndicator.UpdatePosition(position - 1);
            this.rightIndicator.SetFlag(bot.SkinConfig);
            this.rightIndicator.UpdateHeight(bot.transform.position);
        }

        /// <summary>
        /// Among bots strictly ahead, keeps the smallest x; returns null when no bot is ahead.
        /// </summary>
        private BotController GetTheClosestRightBot()
        {
            BotController closestBot = null;
            foreach (BotController bot in this.botsController.ActiveBots)
            {
                if (bot.transform.position.x <= this.player.position.x) continue;
                if (closestBot == null || closestBot.transform.position.x > bot.transform.position.x)
                {
                    closestBot = bot;
                }
            }

            return closestBot;
        }
    }
}
