/*
 * Checks that health drops only in whole steps, that each change is reported, and that death is
 * raised once per life. ResetForContinue restores the maximum and lets death be raised again.
 */
using System.Collections.Generic;
using BravoVio.DuneRacer.Gameplay.Player;
using UnityEngine;
using Xunit;

namespace DuneRacer.Tests.Rules
{
    public class HealthTests : FreshWorld
    {
        [Fact]
        public void DamageComesInWholeStepsBelowTheHitAndDeathIsRaisedOnce()
        {
            // Loaded as in a scene: the fields are set before Awake.
            var player = new GameObject("Player");
            player.SetActive(false);
            var health = player.AddComponent<PlayerHealthController>();
            EngineHost.Set(health, "maxHealth", 30f);
            EngineHost.Set(health, "healthStep", 10f);
            player.SetActive(true);
            var updates = new List<float>();
            int deaths = 0;
            health.OnPlayerHealthUpdated += updates.Add;
            health.OnPlayerDied += () => deaths++;

            // The comment's examples: with step 10, damage 25 takes 20 and damage 20 takes 10; one
            // step or less takes nothing.
            health.Damage(10);
            // Max 30, step 10: damage 10 takes nothing, damage 25 takes 20, leaving 10, so only
            // one update is raised.
            health.Damage(25);
            Assert.Equal(new[] { 10f }, updates);
            Assert.Equal(0, deaths);
            health.Damage(20);
            // Damage 20 takes the last 10 and raises death; after that, more damage and Kill raise
            // nothing.
            health.Damage(30);
            health.Kill();
            Assert.Equal(new[] { 10f, 0f }, updates);
            Assert.Equal(1, deaths);

            // The continue reports 30 again, so the next Kill raises a second death and the Kill
            // after it is ignored.
            health.ResetForContinue();
            Assert.Equal(30f, health.Health);
            health.Kill();
            health.Kill();
            Assert.Equal(new[] { 10f, 0f, 30f, 0f }, updates);
            Assert.Equal(2, deaths);
        }
    }
}
