/*
 * Drives an AI racer's Rigidbody2D along the track. Each physics step, while GroundController
 * reports it is near the ground, it pushes along the path direction and then caps the speed at
 * maxMoveVelocity. Init sets the speed and the skin visuals, and Spawn places and activates the
 * bot with a fraction of that speed. The activation methods switch the layer between Default and
 * WithinLoop.
 */
using BravoVio.DuneRacer.Configs.Store.Items;
using BravoVio.DuneRacer.Output;
using BravoVio.DuneRacer.Paths.Activables;
using BravoVio.DuneRacer.Utilities;
using UnityEngine;

namespace BravoVio.DuneRacer.Gameplay.Bots
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class BotController : MonoBehaviour, IActivable, IDeactivable
    {
        [Header("Settings")]
        [SerializeField]
        private float maxMoveVelocity;
        [SerializeField]
        private float moveForce;
        [SerializeField]
        [Range(0, 1)]
        private float spawnVelocityRatio;
        [SerializeField]
        private SpriteRenderer bodySprite;
        [SerializeField]
        private SpriteRenderer decoratorSprite;
        [SerializeField]
        private SpriteRenderer[] sprites;

        [Header("Dependencies")]
        [SerializeField]
        private GroundController groundController;
        [SerializeField]
        private SpriteRenderer flag;
        [SerializeField]
        private TrailRenderer trailRenderer;
        [SerializeField]
        private TextMesh textMesh;
        [SerializeField]
        private SkinRotator skinRotator;

        private SkinItemConfig skinConfig;

        private Rigidbody2D rigidBody;
        private BotPositionDisplay positionDisplay;

        public SkinItemConfig SkinConfig { get { return skinConfig; } }

        private void Awake()
        {
            rigidBody = GetComponent<Rigidbody2D>();
            positionDisplay = GetComponent<BotPositionDisplay>();
        }

        private void Start()
        {
        }

        public void Init(float speed, SkinItemConfig initConfig)
        {
            // Overrides the serialized maxMoveVelocity, so the speed chosen by BotInitializer is
            // the cap used from here on.
            maxMoveVelocity = speed;
            skinConfig = initConfig;

            SetBodyColor(skinConfig.BodyColor.Default);
            SetGlowColor(skinConfig.GlowColor.Default);
            SetSprite(skinConfig.SkinSprite, skinConfig.SkinColor.Default);

            decoratorSprite.sprite = skinConfig.DecoratorSprite;

            // The rotation is reset before enabling the rotator, so a reused bot does not keep the
            // previous skin's angle. The rotator runs only for rotating skins.
            skinRotator.ResetRotation();
            skinRotator.enabled = initConfig.IsRotating;
        }

        private void SetBodyColor(Color color)
        {
            bodySprite.color = color;
        }

        private void SetGlowColor(Color color)
        {
            textMesh.color = color;

            // Each target keeps its own alpha and takes only the glow hue. The trail fades from
            // its current start alpha to fully transparent at the end.
            color.a = trailRenderer.startColor.a;
            trailRenderer.startColor = color;
            color.a = 0;
            trailRenderer.endColor = color;

            foreach (var sprite in sprites)
            {
                color.a = sprite.color.a;
                sprite.color = color;
            }
        }

        private void SetSprite(Sprite sprite, Color color)
        {
            flag.sprite = sprite;
            flag.color = color;
        }


        public void Spawn(Vector3 position)
        {
            transform.position = position;
            gameObject.SetActive(true);

            // The trail is cleared after the move so it does not draw a streak from the bot's
            // previous position.
            trailRenderer.Clear();
            ApplySpawnVelocity();
        }

        private void FixedUpdate()
        {
            ApplyForce();
            ClampVelocity();
        }

        private void ApplyForce()
        {
            if (groundController.IsNearGround)
            {
                ApplyForce(groundController.GetPathDirection(), GetMoveForce());
            }
        }

        private void ApplyForce(Vector2 direction, float force)
        {
            rigidBody.AddForce(direction * force);
        }

        private float GetMoveForce()
        {
            // In FixedUpdate, Time.deltaTime equals the fixed timestep, so the force scales with
            // the physics step size.
            return moveForce * Time.deltaTime;
        }

        private void ClampVelocity()
        {
            // Keeps the direction and trims only the magnitude. For example, with a cap of 10, a
            // velocity of (8,8) has a magnitude of about 11.31 and becomes about (7.07,7.07).
            if (rigidBody.velocity.magnitude > maxMoveVelocity)
            {
                rigidBody.velocity = rigidBody.velocity.normalized * maxMoveVelocity;
            }
        }

        private void ApplySpawnVelocity()
        {
            // For example, a cap of 10 with a ratio of 0.5 gives a speed of 5 along the path. The
            // direction is normalised here but not in ApplyForce, where its length scales the
            // push.
            rigidBody.velocity = groundController.GetPathDirection().normalized * maxMoveVelocity * spawnVelocityRatio;
        }

        public void ShowPosition()
        {
            positionDisplay.Show();
        }

        public void HidePosition()
        {
            positionDisplay.Hide();
        }

        /// <summary>
        /// This parameterless Init only resets the layer and is separate from the skin and speed
        /// Init.
        /// </summary>
        public void Init()
        {
            gameObject.layer = LayersManager.Default;
        }

        public void Activate()
        {
            // Only the Default and WithinLoop layers are swapped. A bot on any other layer is left
            // untouched by both methods.
            if (gameObject.layer == LayersManager.Default)
            {
                gameObject.layer = LayersManager.WithinLoop;
            }
        }

        public void Deactivate()
        {
            if (gameObject.layer == LayersManager.WithinLoop)
            {
                gameObject.layer = LayersManager.Default;
            }
        }
    }
}
