/*
 * Instantiates bots from a template as inactive children of this transform. Before enabling each
 * bot's BotPositionDisplay, it wires in the level begin and finish controllers, the owning
 * BotsController and an id. The caller receives the BotController and must Init and Spawn it,
 * because Spawn is what activates the object.
 */
using BravoVio.DuneRacer.Levels;
using BravoVio.DuneRacer.Output;
using UnityEngine;

namespace BravoVio.DuneRacer.Gameplay.Bots
{
    public class BotFactory : MonoBehaviour
    {
        [Header("Settings")]
        [SerializeField]
        private GameObject botTemplate;

        [Header("Dependencies")]
        [SerializeField]
        private LevelBeginController levelBeginController;
        [SerializeField]
        private LevelFinishController levelFinishController;

        public BotController Create(int id, BotsController botsController)
        {
            var botObject = Instantiate(botTemplate, transform);
            // The bot stays hidden until BotController.Spawn activates it.
            botObject.SetActive(false);

            var botPositionDisplay = botObject.GetComponent<BotPositionDisplay>();
            botPositionDisplay.LevelBeginController = levelBeginController;
            botPositionDisplay.LevelFinishController = levelFinishController;
            botPositionDisplay.BotsController = botsController;
            botPositionDisplay.Id = id;
            // The display is enabled only after its references and id are assigned.
            botPositionDisplay.enabled = true;

            return botObject.GetComponent<BotController>();
        }
    }
}
