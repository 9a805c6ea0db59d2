/*
 * Paints the player from a skin config. Init sets the sprite, decorator, default colours and
 * whether the skin rotator runs. Each frame in LateUpdate, the body speed is turned into a blend
 * factor that moves each colour pair from its default towards its boosted value. The glow colour
 * reaches the particles, the position label, the glow sprites and both trail ends. Init must run
 * before the first LateUpdate, since the blend reads the config.
 */
using BravoVio.DuneRacer.Configs.Store.Items;
using BravoVio.DuneRacer.Gameplay.Bots;
using BravoVio.DuneRacer.Maths;
using UnityEngine;
using Image = UnityEngine.UI.Image;

namespace BravoVio.DuneRacer.Gameplay.Player
{
    public class PlayerLookController : MonoBehaviour
    {
        [Header("Settings")]
        [SerializeField] private FloatRange speedRange;

        [SerializeField] private SpriteRenderer skinSprite;
        [SerializeField] private SpriteRenderer bodySprite;
        [SerializeField] private SpriteRenderer decoratorSprite;
        [SerializeField] private SpriteRenderer[] glowSprites;
        [SerializeField] private TextMesh playerPosition;
        [SerializeField] private Image playerMapIndicator;
        [SerializeField] private SkinRotator skinRotator;

        [Header("Dependencies")]
        [SerializeField] private Rigidbody2D playerBody;
        [SerializeField] private TrailRenderer trailRenderer;
        [SerializeField] private new ParticleSystem particleSystem;

        private SkinItemConfig config;

        private ParticleSystem.MainModule mainModule;

        private void Awake()
        {
            // The main module is a struct handle; setting its startColor writes through to the
            // particle system.
            mainModule = particleSystem.main;
        }

        /// <summary>
        /// Unity also calls a method with this name in the editor when the component is reset from
        /// the inspector.
        /// </summary>
        public void Reset()
        {
            trailRenderer.Clear();
        }

        public void Init(SkinItemConfig initConfig)
        {
            config = initConfig;

            SetBodySprite(config.SkinSprite);
            SetSkinColor(config.SkinColor.Default);
            SetBodyColor(config.BodyColor.Default);
            SetGlowColor(config.GlowColor.Default);

            decoratorSprite.sprite = config.DecoratorSprite;

            skinRotator.enabled = config.IsRotating;
        }

        private void SetBodySprite(Sprite sprite)
        {
            skinSprite.sprite = sprite;
            playerMapIndicator.sprite = sprite;
            // Zeroes the skin sprite's world rotation whenever the sprite is set.
            skinSprite.transform.rotation = Quaternion.Euler(0f,0f,0f);
        }

        private void LateUpdate()
        {
            var value = speedRange.Clamp(playerBody.velocity.magnitude);
            // With Min 5 and Width 20, a clamped speed of 15 gives (15 - 5) / 20 = 0.5; Color.Lerp
            // clamps the factor to 0..1 anyway.
            var lerp = (value - speedRange.Min) / speedRange.Width;
            UpdateSkinColor(lerp);
            UpdateBodyColor(lerp);
            UpdateGlowColor(lerp);
        }

        private void UpdateSkinColor(float lerp)
        {
            var color = Color.Lerp(config.SkinColor.Default, config.SkinColor.Boosted, lerp);
            SetSkinColor(color);
        }
        
        private void SetSkinColor(Color color)
        {
            skinSprite.color = color;
            playerMapIndicator.color = color;
        }

        private void UpdateBodyColor(float lerp)
        {
            var color = Color.Lerp(config.BodyColor.Default, config.BodyColor.Boosted, lerp);
            SetBodyColor(color);
        }
        
        private void SetBodyColor(Color color)
        {
            bodySprite.color = color;
        }

        private void UpdateGlowColor(float lerp)
        {
            var color = Color.Lerp(config.GlowColor.Default, config.GlowColor.Boosted, lerp);
            SetGlowColor(color);
        }
        
        private void SetGlowColor(Color color)
        {
            // The particle start colour takes the glow colour with its own alpha.
            mainModule.startColor = color;

            // Each later target takes only the glow's RGB and keeps its current alpha; color is a
            // struct copy, so editing its alpha never changes the caller's value.
            color.a = playerPosition.color.a;
            playerPosition.color = color;

            foreach (var sprite in glowSprites)
            {
                color.a = sprite.color.a;
                sprite.color = color;
            }

            color.a = trailRenderer.startColor.a;
            trailRenderer.startColor = color;

            color.a = trailRenderer.endColor.a;
            trailRenderer.endColor = color;
        }
    }
}
