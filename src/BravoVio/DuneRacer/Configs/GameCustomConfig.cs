/*
 * Holds tuning values for active-user counts, ad skipping, time scale, crash damage and currency
 * spawn probability as an AbstractConfig. The fields are public so they serialize and can be read
 * directly by other code.
 */
using System;
using BravoVio.DuneRacer.Core;
using BravoVio.DuneRacer.Maths;
using CalsaLio;
using CalsaLio.API;
using CalsaLio.Config;
using UnityEngine;

namespace BravoVio.DuneRacer.Configs
{
    [Serializable, CreateAssetMenu(fileName = "GameCustomConfig.asset", menuName = "Dorrania/Config/GameCustomConfig")]
    public class GameCustomConfig : AbstractConfig
    {
        // Active users
        public int MinActiveUsers;
        public int MaxActiveUsers;
        public int MaxActiveUsersStep;
        public float ActiveUsersUpdateInteval;

        // Ad skipping
        public int MinGamesBeforeSkipOnFinish;
        public int MinGamesBeforeSkipOnDeath;
        public int NextGamesBeforeSkipOnDeath;

        // Speed
        public ExtendedFloatRange TimeScale;

        // Loss
        public ExtendedFloatRange CrashAngleToDamage;
        public ExtendedFloatRange CrashVelocityToDamage;

        // Spawn currency
        public float CurrencyProbabilityRatio = 1f;
    }
}
