/*
 * Connects the race lifecycle to the HApi.Gameplay events and to the scene's pause, time-scale,
 * input and level-path controllers. On Start it waits one frame, applies the level's time scale,
 * and then waits for GameMainController to finish preparing. The first input starts the game once,
 * tells HApi and raises OnGameStarted. EndGame either continues at once or saves the stored path
 * and reports a loss. Each continue freezes time while GameMainController restores the race, then
 * applies the current level's scale again.
 */
using CalsaLio.API;
using BravoVio.DuneRacer.Customizing;
using BravoVio.DuneRacer.Gameplay;
using BravoVio.DuneRacer.Inputs;
using BravoVio.DuneRacer.Paths;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace BravoVio.DuneRacer.Core
{
    public class GameplayController : MonoBehaviour
    {
        /// <summary>
        /// Raised at most once per component, on the first input, because gameStarted is never
        /// cleared.
        /// </summary>
        public UnityAction OnGameStarted;

        [Header("Dependencies")]
        [SerializeField]
        private GameMainController gameMainController;
        [SerializeField]
        private PauseController pauseController;
        [SerializeField]
        private TimeScaleController timeScaleController;
        [SerializeField]
        private LevelPathStorage levelPathStorage;
        [SerializeField]
        private InputController inputController;

        [Header("Customizing")]
        [SerializeField]
        private GameCustomizing gameCustomizing;

        /// <summary>
        /// Set by the first input and never reset here; it also decides whether focus changes pause
        /// the game.
        /// </summary>
        private bool gameStarted;
        /// <summary>
        /// Set on quit so that OnDestroy leaves the HApi handlers attached during shutdown and
        /// removes them only on an ordinary destroy, such as a scene unload.
        /// </summary>
        private bool isQuitting;

        private void Awake()
        {
            HApi.Gameplay.OnGamePause += ProcessGamePause;
            HApi.Gameplay.OnGameContinue += ProcessGameContinue;
        }

        private void OnApplicationQuit()
        {
            isQuitting = true;
        }

        private void OnDestroy()
        {
            if (!isQuitting)
            {
                HApi.Gameplay.OnGamePause -= ProcessGamePause;
                HApi.Gameplay.OnGameContinue -= ProcessGameContinue;
            }
        }

        /// <summary>
        /// When pausing, time is frozen and the stored path is saved. Resuming uses ForceUnpause,
        /// so the scale comes from the current level rather than the value saved at pause time, and
        /// it works even if PauseController was not paused.
        /// </summary>
        private void ProcessGamePause(bool isPaused)
        {
            if (isPaused)
            {
                pauseController.Pause();
                levelPathStorage.SaveStoredPath();
            }
            else
            {
                pauseController.ForceUnpause(timeScaleController.CurrentTimeScale);
            }
        }

        private void ProcessGameContinue()
        {
            ContinueGame();
        }

        private void Start()
        {
            PrepareGame();
        }

        public void PrepareGame()
        {
            StartCoroutine(PrepareGameInternal());
        }

        private IEnumerator PrepareGameInternal()
        {
            // Waiting one frame lets the other components' Start methods finish before the time
            // scale is reset and preparation begins.
            yield return null;

            pauseController.ForceUnpause(timeScaleController.CurrentTimeScale);

            // This coroutine resumes only after GameMainController's preparation completes.
            yield return gameMainController.PrepareGame();
        }

        private void OnEnable()
        {
            // Input is handled only while this component is enabled. OnDisable checks for null
            // because inputController may already be destroyed.
            inputController.OnInputStarted += ProcessInputStarted;
        }

        private void OnDisable()
        {
            if (inputController != null)
            {
                inputController.OnInputStarted -= ProcessInputStarted;
            }
        }

        private void ProcessInputStarted()
        {
            if (!gameStarted)
            {
                gameStarted = true;

                HApi.Gameplay.StartGame();

                if (OnGameStarted != null)
                {
                    OnGameStarted();
                }
            }
        }

        /// <summary>
        /// Focus pausing applies only before the race starts. Losing focus freezes time, and
        /// regaining it restores the scale saved at that pause. After the start, focus changes are
        /// ignored here.
        /// </summary>
        private void OnApplicationFocus(bool hasFocus)
        {
            if (!gameStarted)
            {
                if (!hasFocus)
                {
                    pauseController.Pause();
                }
                else
                {
                    pauseController.Unpause();
                }
            }
        }

        public void EndGame()
        {
            // AlwaysContinue is the developer toggle in GameCustomizing. When it is set, every
            // loss becomes an immediate continue and no path is saved.
            if (gameCustomizing.AlwaysContinue)
            {
                ContinueGame();
            }
            else
            {
                levelPathStorage.SaveStoredPath();

                HApi.Gameplay.LoseGame(null);
            }
        }

        private void ContinueGame()
        {
            StartCoroutine(ContinueGameInternal());
        }

        private IEnumerator ContinueGameInternal()
        {
            // Time stays at 0 while GameMainController restores the race. The scale is then
            // reapplied from the level, not from the value saved by Pause.
            pauseController.Pause();

            yield return gameMainController.ContinueGame();

            pauseController.ForceUnpause(timeScaleController.CurrentTimeScale);
        }
    }
}
