using System.Collections.Generic;
using System.Linq;
using BravoVio.DuneRacer.Gameplay.Common;
using BravoVio.DuneRacer.Levels;
using UnityEngine;

namespace BravoVio.DuneRacer.Gameplay.Bots
{
    /// <summary>
    /// Owns the rival bots: spawns them near the player for each prepared level and after a
    /// continue, puts them away at the finish, and ranks all racers by x.
    /// </summary>
    public class BotsController : MonoBehaviour, IContinueAware
    {
        [Header("Settings")]
        [SerializeField]
        private int botsCount;
        /// <summary>
        /// The first bot's spawn point from the player; each next one is a spacing further.
        /// </summary>
        [SerializeField]
        private Vector3 spawnOffset;
        [SerializeField]
        private Vector3 spawnSpacing;

        [Header("Dependencies")]
        [SerializeField]
        private BotFactory botFactory;
        [SerializeField]
        private BotInitializer botInitializer;
        [SerializeField]
        private LevelPrepareController levelPrepareController;
        [SerializeField]
        private LevelFinishController levelFinishController;
        [SerializeField]
        private Transform player;

        /// <summary>
        /// Indexed by bot id; bots are created once and reused for every level.
        /// </summary>
        private readonly List<BotController> bots = new List<BotController>();

        /// <summary>
        /// The bots racing now; a bot put away is inactive.
        /// </summary>
        public IEnumerable<BotController> ActiveBots => bots.Where(bot => bot.gameObject.activeSelf);

        /// <summary>
        /// The number of racers, the player included, so the last place.
        /// </summary>
        public int LastPosition => ActiveBots.Count() + 1;

        private void Start()
        {
            for (int i = 0; i < botsCount; i++)
            {
                bots.Add(botFactory.Create(i, this));
            }
        }

        private void OnEnable()
        {
            levelPrepareController.OnLevelPrepared += ProcessLevelPrepared;
            levelFinishController.OnLevelFinished += ProcessLevelFinished;
        }

        private void OnDisable()
        {
            if (levelPrepareController != null)
            {
                levelPrepareController.OnLevelPrepared -= ProcessLevelPrepared;
            }

            if (levelFinishController != null)
            {
                levelFinishController.OnLevelFinished -= ProcessLevelFinished;
            }
        }

        /// <summary>
        /// One-based place of a bot among all racers; racers level with it share the place.
        /// </summary>
        public int GetBotPosition(int id)
        {
            return GetPlace(bots[id].transform.position.x);
        }

        public int GetCurrentPosition()
        {
            return GetPlace(player.position.x);
        }

        /// <summary>
        /// Zero-based index among the racing bots alone, front first; null outside them.
        /// </summary>
        public BotController GetBotAtPosition(int index)
        {
            return ActiveBots.OrderByDescending(bot => bot.transform.position.x).ElementAtOrDefault(index);
        }

        private int GetPlace(float x)
        {
            var botsAhead = ActiveBots.Count(bot => bot.transform.position.x > x);
            return player.position.x > x ? botsAhead + 2 : botsAhead + 1;
        }

        private void ProcessLevelPrepared()
        {
            // A fresh skin pool each level, and speeds spread evenly over the bots.
            botInitializer.Init();
            for (int i = 0; i < bots.Count; i++)
            {
                botInitializer.InitWithIndexedSpeed(bots[i], i, bots.Count);
                Spawn(bots[i], i);
            }
        }

        private void ProcessLevelFinished(int level, bool success)
        {
            foreach (var bot in bots)
            {
                bot.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Only bots still racing come back, beside the player's new place and with new speeds.
        /// </summary>
        public void ResetForContinue()
        {
            var activeBots = ActiveBots.ToList();
            for (int i = 0; i < activeBots.Count; i++)
            {
                botInitializer.InitWithRandomSpeed(activeBots[i]);
                Spawn(activeBots[i], i);
            }
        }

        private void Spawn(BotController bot, int index)
        {
            // Back on the default layer first, in case the bot was put away inside a loop.
            bot.Init();
            bot.Spawn(player.position + spawnOffset + spawnSpacing * index);
        }
    }
}
