/*
 * Checks the track in a running scene. Segments are made ahead of the car and dropped behind it,
 * and the ground mesh follows the newest grounded segment even when it has fewer columns than a
 * segment has points. A driven level's choice of parts keeps each config's gaps and counts, coins
 * pay and go back to their pool, and loops switch the cars onto their own layer and back. Tests
 * advance time with Run, RunUntil or Glide and look at live objects through Active.
 */
using System.Collections.Generic;
using System.Linq;
using BravoVio.DuneRacer.Gameplay.Currencies;
using BravoVio.DuneRacer.Paths.Activators.External;
using BravoVio.DuneRacer.Paths.Segments;
using BravoVio.DuneRacer.Utilities;
using CalsaLio.API;
using DuneRacer.Example;
using UnityEngine;
using Xunit;

namespace DuneRacer.Tests.Scenes
{
    /// <summary>
    /// The track as the car meets it: made ahead and dropped behind, its random parts, its coins
    /// and its loops.
    /// </summary>
    public class TrackTests : SceneTest
    {
        [Fact]
        public void EndlessTrack_PartsAreAddedAheadAndDroppedBehindAndTheGroundMeshFollows()
        {
            Build();
            Run(0.5f);
            Mesh mesh = Scene.GroundMeshFilter.mesh;
            float meshEnd = mesh.bounds.max.x;
            // Before the race the track covers x = 1.
            Assert.NotNull(Scene.Path.GetSegmentFor(1f));

            StartLevel();
            for (int i = 0; i < 10; i++)
            {
                Run(0.5f, hold: true);
                // Over five seconds of held driving a segment always exists 40 units ahead of the
                // car.
                Assert.NotNull(Scene.Path.GetSegmentFor(Scene.PlayerBody.position.x + 40f));
            }

            float x = Scene.PlayerBody.position.x;
            Assert.True(x > 100f);
            // Past x = 100 the start is gone: the first kept part ends less than 80 behind, and no
            // live segment lies wholly further back than that.
            Assert.Null(Scene.Path.GetSegmentFor(1f));
            Assert.InRange(Scene.Path.FirstPart.End.x, x - 80f, x);
            Assert.True(Active<Segment>().All(s => Mathf.Max(s.RealPosition.x, s.End.x) > x - 80f));
            float trackEnd = Active<Segment>().Where(s => s.Grounded).Max(s => s.End.x);
            Assert.True(mesh.bounds.max.x > meshEnd + 40f);
            // The mesh has grown by more than 40 and ends at the furthest grounded segment's end,
            // within 0.5.
            Assert.InRange(mesh.bounds.max.x, trackEnd, trackEnd + 0.5f);
        }

        [Fact]
        public void EndlessTrack_AGroundMeshOfFewerColumnsThanASegmentHasPointsHoldsTheNewestOnes()
        {
            // The scene is made by hand so that the mesh's vertex count can be set to 8 before
            // Start.
            Scene = new GameScene(1);
            EngineHost.Set(Scene.GroundMesh, "numOfVertices", 8);
            Scene.Start();
            Glide(300f);

            float trackEnd = Active<Segment>().Where(s => s.Grounded).Max(s => s.End.x);
            Assert.InRange(Scene.GroundMeshFilter.mesh.bounds.max.x, trackEnd, trackEnd + 0.5f);
            // Its left edge is within 10 units of the end, so the mesh holds only the newest
            // points.
            Assert.True(Scene.GroundMeshFilter.mesh.bounds.min.x > trackEnd - 10f);
        }

        [Fact]
        public void PartChoice_ADrivenLevelHoldsHillsRampsAndLoopsKeptApartByTheirGroups()
        {
            Build();
            // Gliding to the end of level 0 stores all of its parts.
            Glide(Scene.PathLevelController.LevelStart + Scene.PathLevelController.GetLevelLength());

            var parts = new List<int>();
            for (var part = Scene.PathStorage.GetStoredPartData(0, 0); part != null; part = Scene.PathStorage.GetStoredPartData(0, parts.Count))
            {
                parts.Add(part.ConfigIndex);
            }
            // Hills (0) wait 1 part and come at most 20 times, ramps (1) 2 and 4, loops (2) 3 and 2.
            Assert.True(parts.Count >= 6);
            var rules = new[] { (0, 1, 20), (1, 2, 4), (2, 3, 2) };
            foreach (var (config, interval, maxCount) in rules)
            {
                int[] at = Enumerable.Range(0, parts.Count).Where(i => parts[i] == config).ToArray();
                Assert.InRange(at.Length, 1, maxCount);
                // For each config, its places in the stored order number 1 to maxCount, and
                // neighbouring places differ by at least interval; loops at parts 2 and 5 differ
                // by 3, which is enough.
                Assert.True(at.Zip(at.Skip(1), (a, b) => b - a).All(gap => gap >= interval));
            }
            // Each loop on the track has its activator.
            Assert.Equal(parts.Count(p => p == 2), Active<ExternalActivator>().Count(a => a.transform.position.x > 0f));
        }

        [Fact]
        public void Coins_ACollectedCoinPaysOneAndGoesBackToThePoolAndCoinsBehindAreRecycled()
        {
            Build();
            var pool = Scene.CurrencyPoolWrapper.Item;
            var spawned = new List<SoftCurrencyController>();
            var returned = new List<SoftCurrencyController>();
            var collected = new List<SoftCurrencyController>();
            // The pool's three events are recorded, so spawn, return and collection can be told
            // apart.
            pool.OnItemSpawned += spawned.Add;
            pool.OnItemReturned += returned.Add;
            pool.OnSoftCurrencyCollected += collected.Add;
            Run(0.5f);
            Assert.NotEmpty(spawned);

            SoftCurrencyController coin = spawned.First();
            int balance = HApi.Economy.SoftCurrency;
            coin.transform.position = Scene.Player.transform.position;
            Run(0.1f);
            Assert.Equal(balance + 1, HApi.Economy.SoftCurrency);
            Assert.Equal(new[] { coin }, collected);
            Assert.Equal(new[] { coin }, returned);
            // A coin put on the car is collected within 0.1 seconds: the balance rises by one, and
            // the coin is reported collected and returned once and is disabled.
            Assert.False(coin.enabled);

            Glide(200f, height: 8f);
            float x = Scene.PlayerBody.position.x;
            Assert.True(spawned.Count > 10);
            // After a long glide some coins went back without being collected, and every coin
            // still enabled is no more than 21 units behind the car.
            Assert.Contains(returned, c => !collected.Contains(c));
            Assert.All(spawned.Where(c => c.enabled), c => Assert.True(c.transform.position.x >= x - 21f));
        }

        [Fact]
        public void Loops_TheActivatorSwitchesTheCarsToTheLoopsInsideTheyGoRoundAndTheDeactivatorSwitchesThemBack()
        {
            Build();
            StartLevel();
            // The first loop ahead; the pools keep their spare triggers at the origin.
            RunUntil(() => Active<ExternalDeactivator>().Any(d => d.transform.position.x > Scene.PlayerBody.position.x + 5f), 2f, hold: true);
            float x = Scene.PlayerBody.position.x;
            // The loop's start is the nearest deactivator ahead; its activator lies 5 to 15 units
            // further on.
            Vector3 start = Active<ExternalDeactivator>().Select(d => d.transform.position).Where(p => p.x > x).OrderBy(p => p.x).First();
            float activator = Active<ExternalActivator>().Select(a => a.transform.position.x).Where(a => a > x).Min();
            Assert.InRange(activator - start.x, 5f, 15f);

            float top = float.MinValue, back = 0f;
            bool upsideDown = false;
            // Frames are stepped until the car is 10 past the activator, failing after 6 seconds.
            // Each step records the highest y, the most negative x velocity and whether the car
            // was ever upside down.
            for (float time = 0f; Scene.PlayerBody.position.x < activator + 10f; time += FrameTime)
            {
                Assert.True(time < 6f);
                Run(FrameTime, hold: true);
                top = Mathf.Max(top, Scene.PlayerBody.position.y);
                back = Mathf.Min(back, Scene.PlayerBody.velocity.x);
                upsideDown |= Scene.PlayerGround.IsUpSideDown();
            }
            // Round the loop: up, over upside down running backward, and out past it.
            Assert.True(top > start.y + 3f && upsideDown && back < -5f);
            Run(0.5f, hold: true);
            // Carts lost to a crash on the way stay lost.
            var cars = Scene.Trolleys.Where(t => t.gameObject.layer != LayersManager.Destroyed).ToArray();
            Assert.True(cars.Length >= 2 && cars[0] == Scene.Trolleys[0]);
            Assert.All(cars, t => Assert.Equal(LayersManager.WithinLoop, t.gameObject.layer));

            // Back before the same loop, the deactivator at its start switches the cars back.
            Scene.PlayerBody.position = new Vector2(start.x - 6f, Scene.Path.GetSegmentFor(start.x - 6f).RealPosition.y + 0.55f);
            Run(1f, hold: true);
            Assert.All(cars, t => Assert.Equal(LayersManager.Default, t.gameObject.layer));

            // Left behind, the loop's triggers go back to their pools.
            Glide(activator + 150f);
            // After 150 more units, no enabled trigger stays where this loop's activator and
            // deactivator were.
            Assert.DoesNotContain(Active<ExternalActivator>(), a => a.enabled && a.transform.position.x == activator);
            Assert.DoesNotContain(Active<ExternalDeactivator>(), d => d.enabled && d.transform.position == start);
        }
    }
}
