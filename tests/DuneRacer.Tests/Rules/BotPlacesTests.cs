/*
 * Checks race places with the example's scene: one frame runs, then a held mouse button on the
 * next frame counts as the first tap and four bots appear. The player and bots are then set along
 * x by hand, and places are read back from the bot manager before and after one bot is switched
 * off.
 */
using System.Linq;
using BravoVio.DuneRacer.Gameplay.Bots;
using DuneRacer.Example;
using UnityEngine;
using Xunit;

namespace DuneRacer.Tests.Rules
{
    /// <summary>
    /// The bots come from the example's scene: the first tap prepares the level and spawns them.
    /// </summary>
    public class BotPlacesTests : FreshWorld
    {
        [Fact]
        public void PlacesCountTheRacersAheadLevelOnesShareAndPutAwayBotsLeaveTheRace()
        {
            var scene = GameScene.Build();
            // The first frame runs with the button up, so the next frame's Input.BeginFrame sees a
            // down edge.
            EngineHost.Frame(1 / 60f);
            EngineHost.SetMouseButton(0, true);
            EngineHost.Frame(1 / 60f);
            BotController[] bots = scene.Bots.ActiveBots.ToArray();
            Assert.Equal(4, bots.Length);

            scene.Player.transform.position = new Vector3(10, 0, 0);
            // Places count the racers further ahead plus one: bot 0 at 14 is 1st, bot 3 at 12 is
            // 2nd, the player and bot 2 at 10 share 3rd, and bot 1 at 8 is 5th of five.
            float[] xs = { 14, 8, 10, 12 };
            for (int i = 0; i < bots.Length; i++)
            {
                bots[i].transform.position = new Vector3(xs[i], 0, 0);
            }

            Assert.Equal(5, scene.Bots.LastPosition);
            Assert.Equal(3, scene.Bots.GetCurrentPosition());
            Assert.Equal(new[] { 1, 5, 3, 2 }, Enumerable.Range(0, 4).Select(scene.Bots.GetBotPosition));
            Assert.Equal(new[] { bots[0], bots[3], bots[2], bots[1], null }, Enumerable.Range(0, 5).Select(scene.Bots.GetBotAtPosition));
            Assert.Null(scene.Bots.GetBotAtPosition(-1));

            // With bot 0 switched off, four racers remain, the player moves up to 2nd and bot 3
            // leads.
            bots[0].gameObject.SetActive(false);
            Assert.Equal(4, scene.Bots.LastPosition);
            Assert.Equal(2, scene.Bots.GetCurrentPosition());
            Assert.Same(bots[3], scene.Bots.GetBotAtPosition(0));
        }
    }
}
