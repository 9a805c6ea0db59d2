/*
 * Checks what surrounds the player's car in a built scene. It covers the four bots with their own
 * skins, speed caps and place labels, and their return after a continue; the player's skin and its
 * speed tint; the sound events, the engine's pitch and the music; the HUD and crash effects; the
 * camera zoom and the lead target; and the colour blend when a new level's theme begins. Each test
 * builds the scene, steps simulated time in frames or seconds, and reads components off scene
 * objects, often through Child for a named child and Active for live instances.
 */
using System.Collections.Generic;
using System.Linq;
using BravoVio.DuneRacer.Configs.Store.Items;
using BravoVio.DuneRacer.Gameplay.Currencies;
using BravoVio.DuneRacer.Saves;
using BravoVio.DuneRacer.Utilities;
using CalsaLio.API;
using DuneRacer.Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace DuneRacer.Tests.Scenes
{
    /// <summary>
    /// The race around the car: rivals, skins, sound, the HUD, the camera and the colour themes.
    /// </summary>
    public class RaceTests : SceneTest
    {
        [Fact]
        public void Bots_RivalsInOtherSkinsAndSpreadSpeedsRaceForPlacesShownAsLabelsAndComeBackAfterAContinue()
        {
            // A 200-unit level keeps the finish far off while the bots are timed.
            Build(levelLength: 200f);
            var places = new List<(int, int)>();
            // Every place update is recorded as (player's place, number of racers).
            Scene.CurrentPosition.OnPositionUpdated += (place, racers) => places.Add((place, racers));
            StartLevel();
            var bots = Scene.Bots.ActiveBots.ToArray();
            Assert.Equal(4, bots.Length);
            string[] skins = bots.Select(b => b.SkinConfig.Id).ToArray();
            // No bot wears "classic" and all four skins differ.
            Assert.DoesNotContain("classic", skins);
            Assert.Equal(4, skins.Distinct().Count());

            // Pushed along the path, each at its own cap: 8, 9, 10 and 11 by the initializer's range.
            var top = new float[4];
            var from = bots.Select(b => b.transform.position.x).ToArray();
            // 180 frames are stepped, keeping each bot's highest speed.
            for (int frame = 0; frame < 180; frame++)
            {
                Run(FrameTime, hold: true);
                for (int i = 0; i < 4; i++)
                {
                    top[i] = Mathf.Max(top[i], bots[i].GetComponent<Rigidbody2D>().velocity.magnitude);
                }
            }
            for (int i = 0; i < 4; i++)
            {
                // Bot i tops out near 8 + i; the range allows 0.5 below and 0.6 above, so 9.5 to
                // 10.6 for bot 2.
                Assert.InRange(top[i], 7.5f + i, 8.6f + i);
                // Each bot has covered more than 15 units.
                Assert.True(bots[i].transform.position.x > from[i] + 15f);
            }

            // Spread out ahead of the player, fastest in front, each shows its place.
            float x = Scene.PlayerBody.position.x;
            for (int i = 0; i < 4; i++)
            {
                // Bot i is set 20 + 15 × i ahead and 3 up: 20, 35, 50 and 65, so bot 3 leads and
                // the player is last.
                bots[i].transform.position = new Vector3(x + 20f + 15f * i, bots[i].transform.position.y + 3f, 0f);
            }
            Run(0.5f);
            // The place labels count from the front, so bot 0 shows "#4".
            Assert.Equal(new[] { "#4", "#3", "#2", "#1" }, bots.Select(b => Child<TextMesh>(b, "Place").text));
            // The player is fifth of five racers.
            Assert.Equal((5, 5), places.Last());

            // A continue brings them back beside the player, on the default layer.
            bots[0].gameObject.layer = LayersManager.WithinLoop;
            Scene.Health.Kill();
            HApi.Gameplay.PickContinue();
            Run(0.1f);
            x = Scene.PlayerBody.position.x;
            // After the continue every bot is between 5 behind and 3 ahead of the player.
            Assert.All(bots, b => Assert.InRange(b.transform.position.x, x - 5f, x + 3f));
            Assert.All(bots, b => Assert.Equal(LayersManager.Default, b.gameObject.layer));
            // New skins are drawn: the first is the one no bot had.
            Assert.Contains(bots, b => !skins.Contains(b.SkinConfig.Id));
            Assert.DoesNotContain("classic", bots.Select(b => b.SkinConfig.Id));
        }

        [Fact]
        public void Skins_TheActiveSkinAndOnePickedInTheStoreDressThePlayerAndSpeedTintsIt()
        {
            // The scene is built with the desert skin active: the sprite is named after it and
            // tinted in its default colour.
            Build(skin: "desert");
            Run(0.2f);
            SkinItemConfig desert = Scene.Skins.GetItem("desert"), neon = Scene.Skins.GetItem("neon");
            Assert.Equal("desert", Scene.SkinSprite.sprite.name);
            Assert.Equal(desert.SkinColor.Default, Scene.SkinSprite.color);

            // Activating another item of the skin category through the economy API dresses the
            // player within a frame, and the crash particles take its glow colour.
            HApi.Economy.ActivateCustomizationItem(new CustomizationID(GameScene.SkinCategory, "neon"));
            Run(FrameTime);
            Assert.Equal("neon", Scene.SkinSprite.sprite.name);
            Assert.Equal(neon.SkinColor.Default, Scene.SkinSprite.color);
            Assert.Equal(neon.GlowColor.Default, Scene.CrashParticlesPrefab.GetComponent<ParticleSystem>().main.startColor.color);

            // Between 6 and 18 the speed blends the colours toward the boosted ones.
            Scene.PlayerBody.velocity = new Vector2(13f, 0f);
            Run(FrameTime);
            // The blend is worked out again from the speed after the frame, since physics may have
            // changed it from 13.
            float blend = (Scene.PlayerBody.velocity.magnitude - 6f) / 12f;
            Assert.InRange(blend, 0.2f, 0.8f);
            Color expected = Color.Lerp(neon.SkinColor.Default, neon.SkinColor.Boosted, blend);
            Color actual = Scene.SkinSprite.color;
            // Only red, green and blue are compared, by their summed absolute difference.
            Assert.True(Mathf.Abs(actual.r - expected.r) + Mathf.Abs(actual.g - expected.g) + Mathf.Abs(actual.b - expected.b) < 1e-4f);
        }

        [Fact]
        public void SoundAndMusic_EachEventPlaysItsClipTheEnginesPitchFollowsTheSpeedAndTheMusicPlays()
        {
            Build(levelLength: 30f);
            var heard = new List<string>();
            int engine = 0;
            // The clips are blank: each sound is taken as heard and stopped in the frame it starts.
            void Listen(float seconds, bool hold = false)
            {
                // Steps round(seconds / FrameTime) frames and after each one looks at every
                // playing source whose name starts with "HApi Sfx".
                for (int frame = 0; frame < Mathf.RoundToInt(seconds / FrameTime); frame++)
                {
                    Run(FrameTime, hold);
                    foreach (var source in Active<AudioSource>().Where(s => s.isPlaying && s.name.StartsWith("HApi Sfx")))
                    {
                        if (source.clip.name == "engine")
                        {
                            engine++;
                            // The pitch runs from 0.8 at rest to 1.6 at 18 and above; at a speed
                            // of 9 it is 0.8 + 0.8 × 0.5 = 1.2.
                            Assert.Equal(0.8f + 0.8f * Mathf.Clamp01(Scene.PlayerBody.velocity.magnitude / 18f), source.pitch, 3);
                        }
                        else
                        {
                            heard.Add(source.clip.name);
                        }
                        // Stopping the source keeps one sound from being counted again in the next
                        // frame.
                        source.Stop();
                    }
                }
            }

            Listen(0.2f);
            AudioSource music = Active<AudioSource>().Single(s => s.name == "HApi Music");
            Assert.True(music.isPlaying);
            // A single music source plays the dunes track at volume 0.6.
            Assert.Equal(("music-dunes", 0.6f), (music.clip.name, music.volume));

            // One frame with the input held starts the countdown, whose three counts are heard
            // over the next 2.2 seconds.
            Listen(FrameTime, hold: true);
            Listen(2.2f);
            Assert.Equal(new[] { "count-3", "count-2", "count-1" }, heard.Where(h => h.StartsWith("count")));
            // The car is put 2 units before the start activator, so the go count comes when it
            // crosses.
            MoveTo(Scene.LevelStartActivator.transform.position.x - 2f);
            Listen(0.5f);
            Assert.Equal("count-go", heard.Where(h => h.StartsWith("count")).Last());
            // The engine sound has played at least once since the start.
            Assert.True(engine > 0);

            // In the lead, a bot passes the player, then falls behind again.
            var bots = Scene.Bots.ActiveBots.ToArray();
            foreach (var bot in bots)
            {
                // With every bot 40 units behind, the player leads.
                bot.transform.position = Scene.Player.transform.position + new Vector3(-40f, 5f, 0f);
            }
            Listen(0.1f);
            bots[0].transform.position = Scene.Player.transform.position + new Vector3(40f, 5f, 0f);
            Listen(0.1f);
            // One bot moved 40 ahead costs the player a place.
            Assert.Equal("place-lost", heard.Last());
            bots[0].transform.position = Scene.Player.transform.position + new Vector3(-40f, 5f, 0f);
            Listen(0.1f);
            // Moved back behind, the place is regained.
            Assert.Equal("place-gained", heard.Last());

            heard.Clear();
            // A hard landing and a coin placed on the car in the same step give three sounds,
            // sorted because their order is not asserted.
            Scene.PlayerGround.OnLanded(90f, 16f);
            Active<SoftCurrencyController>().First(c => c.enabled).transform.position = Scene.Player.transform.position;
            Listen(0.1f);
            Assert.Equal(new[] { "coin", "land-crash", "land-simple" }, heard.OrderBy(h => h));

            bots[0].gameObject.SetActive(false);
            // With bot 0 switched off and the input held, the 30-unit level is finished and the
            // last sound is the victory.
            Listen(4f, hold: true);
            Assert.Equal("finish-victory", heard.Last());
        }

        [Fact]
        public void HudAndEffects_LevelLabelHealthBarCrashEffectsMapProgressRivalArrowAndPauseButton()
        {
            HApi.Gameplay.SetCustomSave(new GameSave { Level = 2, StoredPath = new List<StoredPartData>() });
            Build(levelLength: 30f);
            Run(0.1f);
            // Level 2 in the save shows as "LEVEL 3": the label counts from 1.
            Assert.Equal("LEVEL 3", Scene.LevelDisplay.GetComponent<Text>().text);

            // A crash of 3: two steps of health off the bar, the background flashes, the camera
            // shakes and settles, the particles burst at the player.
            Vector3 rest = Scene.CameraShake.transform.localPosition;
            Scene.PlayerGround.OnLanded(90f, 16f);
            // The crash leaves the bar's fill at 0.5.
            Assert.Equal(0.5f, Child<Image>(Scene.HealthBar, "Fill").fillAmount);
            Assert.True(Scene.CrashBackground.GetComponent<Animator>().GetBool("Show"));
            Run(FrameTime);
            Assert.NotEqual(rest, Scene.CameraShake.transform.localPosition);
            Run(0.4f);
            // The shake moves the camera off its rest position in the next frame and puts it back
            // exactly within 0.4 seconds.
            Assert.Equal(rest, Scene.CameraShake.transform.localPosition);
            ParticleSystem burst = Active<ParticleSystem>().Single(p => p.name.StartsWith("Crash Particles"));
            // The burst is within 2 units of a point 0.3 above the player.
            Assert.True((burst.transform.position - (Scene.Player.transform.position + new Vector3(0f, 0.3f, 0f))).magnitude < 2f);

            // The marker runs from -200 to 200 over the level; the right arrow shows the rival ahead.
            StartLevel();
            Run(0.5f, hold: true);
            var bots = Scene.Bots.ActiveBots.ToArray();
            foreach (var bot in bots)
            {
                bot.transform.position = Scene.Player.transform.position + new Vector3(-60f, 5f, 0f);
            }
            // All bots go 60 behind except bot 0, which goes 30 ahead as the only rival in front.
            bots[0].transform.position = Scene.Player.transform.position + new Vector3(30f, 5f, 0f);
            Run(FrameTime);
            float progress = (Scene.PlayerBody.position.x - Scene.PathLevelController.LevelStart) / 30f;
            // Progress is the distance from the level start over the 30-unit length. 7.5 units in
            // gives 0.25, and the marker sits at −200 + 400 × 0.25 = −100.
            Assert.Equal(-200f + 400f * progress, Scene.MapMarker.localPosition.x, 2);
            Assert.True(Scene.RightIndicator.Shown);
            // The only bot ahead is in first place.
            Assert.Equal("#1", Child<TextMesh>(Scene.RightIndicator, "Place").text);
            // Its 30 units, placed in the band (its near end set by the zoom, out to 150), show
            // scaled onto the display range of 0 to 150.
            float near = Scene.IndicatorsConfig.ActiveRightBotDistanceMin.Lerp(Scene.CameraDistance.OrtographicSizeRatio);
            // With near = 10, (30 − 10) / (150 − 10) × 150 ≈ 21.4, shown as "21m".
            Assert.Equal($"{Mathf.RoundToInt((30f - near) / (150f - near) * 150f)}m", Child<TextMesh>(Scene.RightIndicator, "Distance").text);
            // The arrow's flag shows the rival's skin sprite.
            Assert.Equal(bots[0].SkinConfig.SkinSprite, Child<SpriteRenderer>(Scene.RightIndicator, "Flag").sprite);

            bool finished = false, hidden = false;
            Scene.LevelFinish.OnLevelFinished += (level, success) => finished = true;
            Scene.LevelFinish.OnResultHidden += () => hidden = true;
            Assert.True(Scene.PauseButton.IsShown);
            RunUntil(() => finished, 6f, hold: true);
            // The pause button shows during the race and hides at the finish.
            Assert.False(Scene.PauseButton.IsShown);
            // A win shows "GREAT!".
            Assert.Equal("GREAT!", Scene.FinishDisplay.GetComponent<Text>().text);
            RunUntil(() => hidden, 3f);
            Run(0.4f);
            // The button stays hidden for 0.4 seconds after the result hides and is back by 0.6
            // seconds.
            Assert.False(Scene.PauseButton.IsShown);
            Run(0.2f);
            Assert.True(Scene.PauseButton.IsShown);
        }

        [Fact]
        public void Camera_TheZoomFollowsTheSpeedWithinTheScreenRatiosSizesAndTheFakeTargetLeadsTheCar()
        {
            Build();
            Run(0.5f);
            // 24 to 40 units across a 1080x1920 screen: sizes 21.33 to 35.56.
            Assert.Equal(24f * 1920f / 2160f, Scene.Camera.m_Lens.OrthographicSize, 2);

            // Held at 14.5 across, three quarters of the way from 4 to 18.
            Scene.PlayerBody.isKinematic = true;
            MoveTo(20f, 8f);
            Scene.PlayerBody.velocity = new Vector2(14.5f, 0f);
            Run(4f);
            // (14.5 − 4) / (18 − 4) = 0.75, so the size is 21.33 + 0.75 × 14.22 = 32.
            Assert.Equal(Mathf.Lerp(21.333f, 35.556f, 0.75f), Scene.Camera.m_Lens.OrthographicSize, 0);
            float ratio = Scene.CameraDistance.OrtographicSizeRatio;
            // The target leads along (1, 0.2) by 3 to 10 units as the ratio goes from 0 to 1,
            // measured from half the body's height. At a ratio of 0.75 the lead is 8.25.
            Vector3 lead = new Vector3(1f, 0.2f, 0f) * Mathf.Lerp(3f, 10f, ratio);
            Vector3 body = Scene.Player.transform.position;
            Assert.True((Scene.CameraTarget.transform.position - new Vector3(body.x + lead.x, body.y / 2f + lead.y, 0f)).magnitude < 0.2f);

            EngineHost.SetScreenSize(1080, 2340);
            Run(4f);
            // On 1080 × 2340 the range becomes 24 × 2340 / 2160 = 26 to 40 × 2340 / 2160 = 43.33,
            // so the same speed gives 26 + 0.75 × 17.33 = 39.
            Assert.Equal(Mathf.Lerp(26f, 43.333f, 0.75f), Scene.Camera.m_Lens.OrthographicSize, 0);
        }

        [Fact]
        public void LevelColourThemes_TheNextLevelsStartBlendsEverySwitcherToItsTheme()
        {
            Build();
            Run(0.1f);
            Tap();
            Color sand = new Color(0.95f, 0.8f, 0.5f), sky = new Color(0.6f, 0.8f, 0.95f), deepSky = new Color(0.3f, 0.5f, 0.7f);
            // Before any change of level the top bar is sand-coloured.
            Assert.Equal(sand, Scene.TopBarColors.GetComponent<Image>().color);

            Scene.Path.StartNextLevel(true);
            // The next level is started and the car put just before its start line, where the
            // theme blend begins.
            MoveTo(Scene.LevelStartActivator.transform.position.x - 2f);
            Run(0.6f);
            Color halfway = Scene.TopBarColors.GetComponent<Image>().color;
            // Part way through, the red value lies between the sky's and the sand's, at least 0.05
            // from each.
            Assert.InRange(halfway.r, sky.r + 0.05f, sand.r - 0.05f);
            Run(1f);
            // After another second every switcher shows the sky theme: UI image, sprite, dust
            // particles, and the ground material with the deeper sky as its second colour.
            Assert.Equal(sky, Scene.TopBarColors.GetComponent<Image>().color);
            Assert.Equal(sky, Scene.BackgroundColors.GetComponent<SpriteRenderer>().color);
            Assert.Equal(sky, Scene.DustColors.GetComponent<ParticleSystem>().main.startColor.color);
            Assert.Equal((sky, deepSky), (Scene.GroundMaterial.GetColor("_Color1"), Scene.GroundMaterial.GetColor("_Color2")));
        }
    }
}
