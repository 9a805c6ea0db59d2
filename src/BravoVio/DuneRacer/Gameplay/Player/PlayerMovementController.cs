/*
 * Drives the player's rigidbody each physics step. While input is held or autopilot is on, it
 * pushes along the path when near the ground, or along a fixed fly-down direction when airborne
 * and upright, then caps speed. Level events switch modes: prepare turns autopilot on, start and
 * continue turn it off and select the move cap, finish drops back to the idle cap. A continue
 * reset clears both flags. MoveForce and MaxMoveVelocity are writable from outside.
 */
using BravoVio.DuneRacer.Gameplay.Bots;
using BravoVio.DuneRacer.Gameplay.Common;
using BravoVio.DuneRacer.Levels;
using UnityEngine;
using UnityEngine.Events;

namespace BravoVio.DuneRacer.Gameplay.Player
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class PlayerMovementController : MonoBehaviour, IContinueAware
    {
        public UnityAction OnGroundForceApplied;
        public UnityAction OnFlyDownForceApplied;
        
        [Header("Settings")]
        [SerializeField] private float maxMoveVelocity;

        [SerializeField] private float maxIdleVelocity;
        [SerializeField] private float moveForce;
        [SerializeField] private float flyDownForce;
        
        /// <summary>
        /// Start normalizes this field, so only the direction of the inspector value matters; the
        /// default points down-right at 45 degrees.
        /// </summary>
        [SerializeField] private Vector2 flyDownDirection = Vector2.right + Vector2.down;

        /// <summary>
        /// Share of the excess over maxIdleVelocity removed per physics step when the idle cap
        /// applies: 0 leaves speed unchanged, 1 snaps to the cap.
        /// </summary>
        [SerializeField, Range(0, 1)] private float slowDownRatio = 0.5f;

        [Header("Dependencies")]
        [SerializeField] private GroundController groundController;
        
        [SerializeField] private LevelFinishController levelFinishController;
        [SerializeField] private LevelPrepareController levelPrepareController;
        [SerializeField] private LevelBeginController levelStartController;
        [SerializeField] private LevelContinueController levelContinueController;

        private Rigidbody2D rigidBody;

        /// <summary>
        /// Chooses the move cap over the idle cap on the ground; set by level start or continue,
        /// cleared by finish and continue reset.
        /// </summary>
        private bool levelSpeed = false;
        private bool autopilot = false;

        public float MaxMoveVelocity
        {
            get => maxMoveVelocity;
            set => maxMoveVelocity = value;
        }
        
        public float MoveForce
        {
            get => moveForce;
            set => moveForce = value;
        }

        private void Awake()
        {
            rigidBody = GetComponent<Rigidbody2D>();
        }

        private void Start()
        {
            flyDownDirection = flyDownDirection.normalized;
            levelSpeed = false;
        }

        public void ResetForContinue()
        {
            autopilot = false;
            levelSpeed = false;
        }

        private void OnEnable()
        {
            levelFinishController.OnLevelFinished += ProcessLevelFinished;
            levelPrepareController.OnLevelPrepared += ProcessLevelPrepared;
            levelStartController.OnLevelStarted += ProcessLevelStarted;
            levelContinueController.OnLevelContinued += ProcessLevelContinued;
        }

        private void OnDisable()
        {
            if (levelFinishController != null)
                levelFinishController.OnLevelFinished -= ProcessLevelFinished;
            if (levelPrepareController != null)
                levelPrepareController.OnLevelPrepared -= ProcessLevelPrepared;
            if (levelStartController != null)
                levelStartController.OnLevelStarted -= ProcessLevelStarted;
            if (levelContinueController != null)
                levelContinueController.OnLevelContinued -= ProcessLevelContinued;
        }

        private void ProcessLevelFinished(int level, bool success)
        {
            levelSpeed = false;
        }
        
        private void ProcessLevelPrepared()
        {
            autopilot = true;
        }

        private void ProcessLevelStarted()
        {
            autopilot = false;
            levelSpeed = true;
        }
        
        private void ProcessLevelContinued()
        {
            autopilot = false;
            levelSpeed = true;
        }
        
        public void ApplyForce()
        {
            if (groundController.IsNearGround)
            {
                ApplyForce(groundController.GetPathDirection(), moveForce);
                
                if (OnGroundForceApplied != null)
                {
                    OnGroundForceApplied.Invoke();
                }
            }
            else
            {
                if (groundController.IsUpSideDown() == false)
                {
                    // The velocity is rescaled to the magnitude read here; a zero velocity stays
                    // zero, since its normalized vector is zero.
                    var velocity = rigidBody.velocity.magnitude;
                    ApplyForce(flyDownDirection, flyDownForce);
                    rigidBody.velocity = rigidBody.velocity.normalized * velocity;
                    
                    if (OnFlyDownForceApplied != null)
                    {
                        OnFlyDownForceApplied.Invoke();
                    }
                }
            }
        }

        private void ApplyForce(Vector2 direction, float force)
        {
            // Called from FixedUpdate, Time.deltaTime is the fixed timestep, so each step's push
            // is force times that step.
            rigidBody.AddForce(direction * force * Time.deltaTime);
        }

        private void FixedUpdate()
        {
            // Autopilot pushes with no input from level prepare until start or continue.
            if (autopilot || Inputs.InputController.IsInputOn())
            {
                ApplyForce();
            }
            
            ClampVelocity();
        }

        private void ClampVelocity()
        {
            // The move cap applies during a level or whenever airborne. Only on the ground outside
            // a level does the softer idle cap apply.
            if (levelSpeed || groundController.IsNearGround == false)
            {
                if (rigidBody.velocity.magnitude > maxMoveVelocity)
                {
                    rigidBody.velocity = rigidBody.velocity.normalized * maxMoveVelocity;
                }
            }
            else
            {
                if (rigidBody.velocity.magnitude > maxIdleVelocity)
                {
                    // Example: idle cap 5, ratio 0.5, speed 9: successive steps give 7, 6, 5.5,
                    // nearing 5 without reaching it.
                    var velocity = Mathf.Lerp(rigidBody.velocity.magnitude, maxIdleVelocity, slowDownRatio);
                    rigidBody.velocity = rigidBody.velocity.normalized * velocity;
                }
            }
        }
    }
}
