/*
 * Covers the hooks the game gives to outside code. It checks the two custom dev actions and what
 * they switch, the JSON override on a config that keeps absent fields, and the scene bridge that
 * reports the active and loaded scenes, their build data, and JSON for a save. Each test builds
 * the scene and then acts only through those entry points.
 */
using System.Linq;
using BravoVio.DuneRacer.Paths.Data.Parts;
using BravoVio.DuneRacer.Saves;
using CalsaLio.API;
using TapjoyUnity;
using TapjoyUnity.Internal;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace DuneRacer.Tests.Scenes
{
    /// <summary>
    /// What the SDKs and the dev panel reach in the game: dev actions, config overrides, scene hooks.
    /// </summary>
    public class SetupTests : SceneTest
    {
        [Fact]
        public void DevActions_AlwaysContinueTogglesAndGreenScreenHidesTheBackdropOnly()
        {
            Build();
            Run(0.1f);
            // There are exactly two custom actions, sorted for a stable order.
            Assert.Equal(new[] { "Always continue", "Green screen" }, HApi.Development.GetCustomDevActions().OrderBy(a => a));

            HApi.Development.InvokeCustomDevAction("Always continue");
            Assert.True(Scene.Customizing.AlwaysContinue);
            // A second call turns the flag back off, so the action toggles.
            HApi.Development.InvokeCustomDevAction("Always continue");
            Assert.False(Scene.Customizing.AlwaysContinue);

            Assert.All(Scene.Deactivables, d => Assert.True(d.gameObject.activeSelf));
            HApi.Development.InvokeCustomDevAction("Green screen");
            // Green screen switches off every deactivable object but leaves the player and the
            // ground mesh active.
            Assert.All(Scene.Deactivables, d => Assert.False(d.gameObject.activeSelf));
            Assert.True(Scene.Player.activeInHierarchy && Scene.GroundMesh.gameObject.activeInHierarchy);
        }

        [Fact]
        public void ConfigJsonOverride_PresentFieldsOverwriteAbsentOnesStayAndNoJsonChangesNothing()
        {
            Build();
            var loop = Scene.Loop;
            string before = JsonUtility.ToJson(loop);
            loop.ApplyJson(null);
            loop.ApplyJson(string.Empty);
            // Null and empty JSON leave the config's serialized form as it was.
            Assert.Equal(before, JsonUtility.ToJson(loop));

            // Min equal to Max fixes the radius at 4 and the stiffness at 0.6, so a single random
            // draw shows both.
            loop.ApplyJson("{\"radius\":{\"Min\":4.0,\"Max\":4.0},\"stiffness\":{\"Min\":0.6,\"Max\":0.6}}");
            LoopData data = loop.GetRandom();
            Assert.Equal((4f, 0.6f), (data.Radius, data.Stiffness));
            // Fields absent from the JSON keep their values: start length still drawn from 6 to 8,
            // group 3, probability 0.36 at (0, 0), and three coin positions.
            Assert.InRange(data.StartLength, 6f, 8f);
            Assert.Equal(3, loop.GroupConfig.Group);
            Assert.Equal(0.36f, loop.GetProbability(0f, 0f), 4);
            Assert.Equal(3, data.CurrencyData.Positions.Length);
        }

        [Fact]
        public void AdSdkInit_HooksTheSceneEventsAndFunctionsAndTheCallbacksGiveNoFyberId()
        {
            // Cleared first, so the list holds only what this build adds.
            UnityDependency.LoadedScenes.Clear();
            Build();

            Assert.Equal("Game", UnityDependency.ActiveScene.name);
            Assert.Equal(new[] { "Game" }, UnityDependency.LoadedScenes.Select(s => s.name));
            Assert.Equal(1, UnityDependency.sceneCount());
            var active = UnityDependency.GetActiveScene();
            Assert.True(active.isValid);
            // The active scene reports build index 0 and its asset path.
            Assert.Equal((0, "Game", "Assets/Scenes/Game.unity"), (active.buildIndex, active.name, active.path));
            Assert.Equal("Game", UnityDependency.GetSceneAt(0).name);
            Assert.Contains("\"Level\":3", UnityDependency.ToJson(new GameSave { Level = 3 }));

            // Loading another scene by name replaces the loaded list and makes the scene with
            // build index 1 active.
            SceneManager.LoadScene("Menu");
            Assert.Equal(("Menu", 1), (UnityDependency.ActiveScene.name, UnityDependency.ActiveScene.buildIndex));
            Assert.Equal(new[] { "Menu" }, UnityDependency.LoadedScenes.Select(s => s.name));

            Assert.Equal(string.Empty, new TapjoyCallbacksSample().GetFyberUserId());
        }
    }
}
