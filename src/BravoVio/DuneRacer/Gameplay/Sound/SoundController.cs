/*
 * Turns gameplay events into sound effects played through the SoundPlayer: landings, crashes above
 * a threshold, currency pickups, race position changes, level start, continue and finish, and the
 * three countdown numbers. Handlers are attached in OnEnable and detached in OnDisable.
 * Separately, a coroutine started once in Start loops for as long as it runs. Every
 * trolleyEngineFrequency seconds it plays the engine sound with a pitch taken from the player's
 * speed, provided the engine condition holds and the body moves fast enough. Because it starts in
 * Start, deactivating the object stops it and re-enabling does not restart it.
 */
using System.Collections;
using UnityEngine;
using Player = BravoVio.DuneRacer.Gameplay.Player;
using Bots = BravoVio.DuneRacer.Gameplay.Bots;
using Currencies = BravoVio.DuneRacer.Gameplay.Currencies;
using Paths = BravoVio.DuneRacer.Paths;

namespace BravoVio.DuneRacer.Gameplay.Sound
{
    public class SoundController : MonoBehaviour
    {
        [Header("Settings")]
        [SerializeField]
        private EngineTypeEnum engineType = default;
        /// <summary>
        /// Crash values must be strictly above this to make a sound.
        /// </summary>
        [SerializeField]
        private float minCrashSoundValue = default;
        [SerializeField]
        private float minTrolleyEngineVelocity = 0.1f;
        /// <summary>
        /// Seconds between engine sound checks; read once in Awake.
        /// </summary>
        [SerializeField]
        private float trolleyEngineFrequency = default;
        [SerializeField]
        private Maths.FloatRange trolleyEnginePitchRange = default;
        [SerializeField]
        private Maths.FloatRange speedRange = default;

        [Header("Dependencies")]
        [SerializeField]
        private SoundPlayer soundPlayer = default;
        [SerializeField]
        private Bots.GroundController groundController = default;
        [SerializeField]
        private Player.PlayerLandingController playerLandingController = default;
        [SerializeField]
        private Player.PlayerMovementController playerMovementController = default;
        [SerializeField]
        private Paths.Currencies.CurrencyPoolWrapper currencyPoolWrapper = default;
        [SerializeField]
        private Rigidbody2D playerBody = default;
        [SerializeField]
        private Bots.CurrentPositionController currentPositionController = default;
        [SerializeField]
        private Levels.LevelBeginController levelBeginController = default;
        [SerializeField]
        private Levels.LevelContinueController levelContinueController = default;
        [SerializeField]
        private Levels.LevelFinishController levelFinishController = default;
        [SerializeField]
        private Output.CountDownDisplay countDownDisplay = default;

        private WaitForSeconds trolleyEngineEnumerator;
        /// <summary>
        /// -1 means no position has been reported yet.
        /// </summary>
        private int prevPosition = -1;

        #region UNITY

        private void Awake()
        {
            this.trolleyEngineEnumerator = new WaitForSeconds(this.trolleyEngineFrequency);
        }

        private void Start()
        {
            this.StartCoroutine(this.UpdateTrolleyEngine());
        }

        private void OnEnable()
        {
            playerLandingController.OnSimpleLanded += ProcessSimpleLanded;
            playerLandingController.OnPerfectLanded += ProcessPerfectLanded;
            playerLandingController.OnCrashed += ProcessCrashLanded;

            playerMovementController.OnGroundForceApplied += ProcessPlayerGroundForceApplied;

            // Subscribes to the event on the item the pool wrapper holds, not on the wrapper
            // itself.
            currencyPoolWrapper.Item.OnSoftCurrencyCollected += this.ProcessSoftCurrencyCollected;

            currentPositionController.OnPositionUpdated += this.ProcessPositionUpdated;

            this.levelBeginController.OnLevelStarted += this.ProcessLevelStarted;
            this.levelContinueController.OnLevelContinued += this.ProcessLevelContinued;
            this.levelFinishController.OnLevelFinished += this.ProcessLevelFinished;

            this.countDownDisplay.OnCountedDown += this.ProcessCountedDown;
        }

        private void OnDisable()
        {
            // Unity's overloaded null checks skip controllers already destroyed during teardown.
            if (playerLandingController != null)
            {
                playerLandingController.OnSimpleLanded -= ProcessSimpleLanded;
                playerLandingController.OnPerfectLanded -= ProcessPerfectLanded;
                playerLandingController.OnCrashed -= ProcessCrashLanded;
            }

            if (this.playerMovementController != null)
            {
                this.playerMovementController.OnGroundForceApplied -= this.ProcessPlayerGroundForceApplied;
            }

            if (this.currencyPoolWrapper != null)
            {
                this.currencyPoolWrapper.Item.OnSoftCurrencyCollected -= this.ProcessSoftCurrencyCollected;
            }

            if (this.currentPositionController != null)
            {
                this.currentPositionController.OnPositionUpdated -= this.ProcessPositionUpdated;
            }

            if (this.levelBeginController != null)
            {
                this.levelBeginController.OnLevelStarted -= this.ProcessLevelStarted;
            }
            if (this.levelContinueController != null)
            {
                this.levelContinueController.OnLevelContinued -= this.ProcessLevelContinued;
            }
            if (this.levelFinishController != null)
            {
                this.levelFinishController.OnLevelFinished -= this.ProcessLevelFinished;
            }

            if (this.countDownDisplay != null)
            {
                this.countDownDisplay.OnCountedDown -= this.ProcessCountedDown;
            }
        }

        #endregion

        private enum EngineTypeEnum
        {
            [JetBrains.Annotations.UsedImplicitly]
            None = -1,
            Always,
            OnGround,
            WhenAccelerating
        }

        #region PlayerLandingController

        private void ProcessSimpleLanded()
        {
            this.soundPlayer.PlaySound(SoundData.SoundTypeEnum.SimpleLanding);
        }

        private void ProcessPerfectLanded()
        {
            this.soundPlayer.PlaySound(SoundData.SoundTypeEnum.PerfectLanding);
        }

        private void ProcessCrashLanded(float crashValue)
        {
            if (crashValue > this.minCrashSoundValue)
            {
                this.soundPlayer.PlaySound(SoundData.SoundTypeEnum.CrashLanding);
            }
        }

        #endregion

        #region PlayerMovementController

        private void ProcessPlayerGroundForceApplied()
        {
        }

        #endregion

        #region Trolley

        private IEnumerator UpdateTrolleyEngine()
        {
            while (true)
            {
                // Both checks must pass; the wait below still runs when they fail, so the loop
                // keeps its rhythm.
                if (this.CanPlay() &&
                    this.playerBody.velocity.magnitude > this.minTrolleyEngineVelocity)
                {
                    var speed = this.speedRange.Clamp(this.playerBody.velocity.magnitude);
                    // With speedRange Min 0 and Width 20, a speed of 5 gives progress 0.25, and
                    // the pitch is read from trolleyEnginePitchRange at 0.25.
                    var progress = (speed - this.speedRange.Min) / this.speedRange.Width;
                    var pitch = this.trolleyEnginePitchRange.Lerp(progress);

                    this.soundPlayer.PlayPitchedSound(SoundData.SoundTypeEnum.TrolleyEngine, pitch);
                }

                // Reuses the WaitForSeconds cached in Awake instead of allocating one per loop.
                yield return this.trolleyEngineEnumerator;
            }
        }

        private bool CanPlay()
        {
            // OnGround and WhenAccelerating both need the player near the ground; WhenAccelerating
            // also needs the static input state to be on.
            switch (this.engineType)
            {
                case EngineTypeEnum.OnGround:
                    return this.groundController.IsNearGround;
                case EngineTypeEnum.WhenAccelerating:
                    return this.groundController.IsNearGround && Inputs.InputController.IsInputOn();
                case EngineTypeEnum.Always:
                    return true;
                default:
                    return false;
            }
        }

        #endregion

        #region SoftCurrencyController

        private void ProcessSoftCurrencyCollected(Currencies.SoftCurrencyController item)
        {
            // Every collected item plays the same sound; the item argument is not read.
            this.soundPlayer.PlaySound(SoundData.SoundTypeEnum.CurrencyCollected);
        }

        #endregion

        #region CurrentPositionController

        private void ProcessPositionUpdated(int position, int total)
        {
            // A higher number is a worse place: going from 3 to 4 plays PositionLost, and going
            // from 3 to 2 plays PositionGained. The first report only records its value, because
            // prevPosition is -1 and a non-negative first position is never below it.
            if (this.prevPosition >= 0 && position > this.prevPosition)
            {
                this.soundPlayer.PlaySound(SoundData.SoundTypeEnum.PositionLost);
            }
            else if (position < this.prevPosition)
            {
                this.soundPlayer.PlaySound(SoundData.SoundTypeEnum.PositionGained);
            }
            
            // Stored after every report, including ones that changed nothing, so each comparison
            // is against the latest position.
            this.prevPosition = position;
        }

        #endregion

        #region Main Game

        private void ProcessLevelStarted()
        {
            // The go sound comes from here, not from ProcessCountedDown, and plays for both a
            // fresh start and a continue.
            this.soundPlayer.PlaySound(SoundData.SoundTypeEnum.CountDownGo);
        }

        private void ProcessLevelContinued()
        {
            this.soundPlayer.PlaySound(SoundData.SoundTypeEnum.CountDownGo);
        }

        private void ProcessLevelFinished(int level, bool victory)
        {
            // The victory flag alone picks between the two finish sounds; the level number is
            // ignored.
            if (victory)
            {
                this.soundPlayer.PlaySound(SoundData.SoundTypeEnum.FinishVictory);
            }
            else
            {
                this.soundPlayer.PlaySound(SoundData.SoundTypeEnum.FinishFailure);
            }
        }

        private void ProcessCountedDown(int count)
        {
            // Counts outside 1 to 3, including 0, play nothing.
            switch (count)
            {
                case 1:
                    this.soundPlayer.PlaySound(SoundData.SoundTypeEnum.CountDownOne);
                    break;
                case 2:
                    this.soundPlayer.PlaySound(SoundData.SoundTypeEnum.CountDownTwo);
                    break;
                case 3:
                    this.soundPlayer.PlaySound(SoundData.SoundTypeEnum.CountDownThree);
                    break;
            }
        }

        #endregion
    }
}
