/*
 * Builds a complete game scene in code, the way the engine would deserialize one. It creates
 * prefabs, ScriptableObject assets and scene objects under two inactive roots, and fills each
 * component's serialized fields by name through EngineHost.Set. The constructor works in a fixed
 * order: seeding, prefabs, assets, bare scene components, then wiring. That order means every
 * reference a later Set passes already exists. Start registers the config and the active skin,
 * sets the screen size and layer collision rules, and only then switches the scene root on and
 * loads the scene. Build chains the two steps, and the public readonly fields expose the built
 * pieces to callers.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using BravoVio.DuneRacer.Cameras;
using BravoVio.DuneRacer.Configs;
using BravoVio.DuneRacer.Configs.Gameplay.Paths.Currency;
using BravoVio.DuneRacer.Configs.Gameplay.Paths.Groups;
using BravoVio.DuneRacer.Configs.Gameplay.Paths.Parts;
using BravoVio.DuneRacer.Configs.Gameplay.Paths.Probability;
using BravoVio.DuneRacer.Configs.Gameplay.Paths.Segments;
using BravoVio.DuneRacer.Configs.Player;
using BravoVio.DuneRacer.Configs.Store.Assets;
using BravoVio.DuneRacer.Configs.Store.Categories;
using BravoVio.DuneRacer.Configs.Store.Entries;
using BravoVio.DuneRacer.Configs.Store.Items;
using BravoVio.DuneRacer.Core;
using BravoVio.DuneRacer.Customizing;
using BravoVio.DuneRacer.Gameplay;
using BravoVio.DuneRacer.Gameplay.Bots;
using BravoVio.DuneRacer.Gameplay.Common;
using BravoVio.DuneRacer.Gameplay.Currencies;
using BravoVio.DuneRacer.Gameplay.Level;
using BravoVio.DuneRacer.Gameplay.Player;
using BravoVio.DuneRacer.Gameplay.Sound;
using BravoVio.DuneRacer.Inputs;
using BravoVio.DuneRacer.Levels;
using BravoVio.DuneRacer.Maths;
using BravoVio.DuneRacer.Output;
using BravoVio.DuneRacer.Output.Colors;
using BravoVio.DuneRacer.Output.Environment;
using BravoVio.DuneRacer.Output.Indicators;
using BravoVio.DuneRacer.Output.Particles;
using BravoVio.DuneRacer.Paths;
using BravoVio.DuneRacer.Paths.Activators;
using BravoVio.DuneRacer.Paths.Activators.External;
using BravoVio.DuneRacer.Paths.Currencies;
using BravoVio.DuneRacer.Paths.Parts.Initializers;
using BravoVio.DuneRacer.Paths.Points;
using BravoVio.DuneRacer.Paths.Segments;
using BravoVio.DuneRacer.Paths.Segments.Converters;
using BravoVio.DuneRacer.Paths.Segments.Initializers;
using BravoVio.DuneRacer.Utilities;
using CalsaLio.API;
using CalsaLio.GameplayUI;
using Cinemachine;
using TapjoyUnity.Internal;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Activator = BravoVio.DuneRacer.Paths.Activators.Activator;
using Random = UnityEngine.Random;

namespace DuneRacer.Example
{
    /// <summary>
    /// The game's scene and assets as a level designer leaves them in the editor: the prefabs under
    /// one inactive root, the scene under another, every serialized field set the way the engine's
    /// deserialization would. Start does the engine's and the SDK's part and switches the scene on.
    /// </summary>
    public class GameScene
    {
        #region Public Fields

        /// <summary>
        /// Names both the scene root object and the scene that Start loads, so changing it changes
        /// both together.
        /// </summary>
        public const string SceneName = "Game";
        /// <summary>
        /// Written into the skin category asset's Name and reused in Start to build the
        /// CustomizationID of the active skin, so both places refer to the same category string.
        /// </summary>
        public const string SkinCategory = "Skins";

        /// <summary>
        /// Both roots are made inactive in the constructor. Nothing in this class switches
        /// PrefabsRoot on, so the templates under it stay inactive in the hierarchy. SceneRoot is
        /// switched on only in Start.
        /// </summary>
        public readonly GameObject PrefabsRoot;
        public readonly GameObject SceneRoot;

        // Prefabs
        public readonly GameObject SegmentPrefab;
        public readonly GameObject CoinPrefab;
        public readonly GameObject ActivatorPrefab;
        public readonly GameObject DeactivatorPrefab;
        public readonly GameObject BotPrefab;
        public readonly GameObject CrashParticlesPrefab;

        // Assets
        public readonly GameCustomConfig CustomConfig;
        public readonly PathLevelController PathLevelController;
        public readonly CurrencyProbabilityConfig CurrencyProbability;
        public readonly HillConfig Hill;
        public readonly JumpingRampConfig JumpingRamp;
        public readonly LoopConfig Loop;
        /// <summary>
        /// Lengths are set in the constructor: idle 25, start and finish 30, continue 25, and the
        /// horizontal join 4 to 8. The join line is the only one with a spread.
        /// </summary>
        public readonly LineConfig IdleLine, StartLine, FinishLine, JoinLine, ContinueLine;
        public readonly CurrencyPoolWrapper CurrencyPoolWrapper;
        public readonly SegmentPoolWrapper SegmentPoolWrapper;
        public readonly ExternalActivatorPoolWrapper ActivatorPoolWrapper;
        public readonly ExternalDeactivatorPoolWrapper DeactivatorPoolWrapper;
        public readonly SkinCategoryConfig Skins;
        public readonly DistanceIndicatorsConfig IndicatorsConfig;

        // Player
        public readonly GameObject Player;
        public readonly Rigidbody2D PlayerBody;
        /// <summary>
        /// Index 0 holds PlayerBody itself and indices 1 to 3 the kinematic carts. The same array
        /// instance is handed to ContinueController as its trolleyBodies.
        /// </summary>
        public readonly Rigidbody2D[] TrolleyBodies;
        public readonly TrolleyController[] Trolleys;
        public readonly GroundController PlayerGround;
        public readonly PlayerMovementController Movement;
        public readonly PlayerLandingController Landing;
        public readonly PlayerHealthController Health;
        public readonly PlayerBooster Booster;
        public readonly PlayerLookController Look;
        public readonly PlayerTimeController PlayerTime;
        public readonly SparksController Sparks;
        public readonly SpeedUpController SpeedUp;
        public readonly ParticleSystem SparksParticles, SpeedUpParticles, GlowParticles;
        public readonly SpriteRenderer SkinSprite;
        public readonly TrailRenderer PlayerTrail;

        // Core and levels
        public readonly GameplayController Gameplay;
        public readonly GameMainController GameMain;
        public readonly ContinueController Continue;
        public readonly PauseController Pause;
        public readonly TimeScaleController TimeScale;
        public readonly StoreController Store;
        public readonly GameCustomizing Customizing;
        /// <summary>
        /// Holds the Deactivable on the background sprite and the one on the dust particles, in
        /// that order.
        /// </summary>
        public readonly Deactivable[] Deactivables;
        public readonly InputController Input;
        public readonly LevelController Level;
        public readonly LevelPrepareController LevelPrepare;
        public readonly LevelBeginController LevelBegin;
        public readonly LevelFinishController LevelFinish;
        public readonly LevelContinueController LevelContinue;

        // Path
        public readonly PathController Path;
        public readonly PartProviderWrapper PartProviderWrapper;
        public readonly LevelPathStorage PathStorage;
        public readonly MeshController GroundMesh;
        public readonly MeshFilter GroundMeshFilter;
        public readonly Activator LevelStartActivator;
        public readonly Lava Lava;
        public readonly CurrencyGarbageCollector CurrencyCollector;

        // Bots
        public readonly BotsController Bots;
        public readonly BotFactory BotFactory;
        public readonly BotInitializer BotInitializer;
        public readonly CurrentPositionController CurrentPosition;

        // Sound
        public readonly SoundPlayer SoundPlayer;
        public readonly SoundController Sound;
        public readonly MusicController Music;

        // Output and camera
        public readonly CountDownDisplay CountDown;
        public readonly CurrentLevelDisplay LevelDisplay;
        public readonly FinishLevelDisplay FinishDisplay;
        public readonly PlayerHealthDisplay HealthDisplay;
        public readonly ProgressBar HealthBar;
        public readonly MapProgressIndicator MapProgress;
        public readonly Transform MapMarker;
        public readonly PerfectDisplay PerfectDisplay;
        public readonly PerfectCircle PerfectCircle;
        public readonly CrashBackground CrashBackground;
        public readonly PerfectBackground PerfectBackground;
        public readonly CrashParticles CrashParticles;
        public readonly CameraShaker CameraShaker;
        public readonly ItemShaker CameraShake;
        public readonly PauseButton PauseButton;
        public readonly PauseButtonController PauseButtonController;
        public readonly DistanceIndicators Indicators;
        public readonly DistanceIndicator LeftIndicator, RightIndicator;
        public readonly ImageColorSwitcher TopBarColors;
        public readonly SpriteColorSwitcher BackgroundColors;
        public readonly MaterialColorSwitcher GroundColors;
        public readonly ParticleColorSwitcher DustColors;
        /// <summary>
        /// Created bare in the constructor and handed only to the ground's MaterialColorSwitcher
        /// here.
        /// </summary>
        public readonly Material GroundMaterial;
        public readonly ScreenRatioController ScreenRatio;
        public readonly CinemachineVirtualCamera Camera;
        public readonly CameraDistanceController CameraDistance;
        public readonly FakeTarget CameraTarget;
        public readonly TapjoyUnityInit Tapjoy;

        #endregion

        /// <summary>
        /// Builds and starts the scene; the random state is seeded first, as the track is made from it.
        /// </summary>
        public static GameScene Build(int seed = 1, string activeSkin = "classic")
        {
            // The constructor alone leaves everything inactive and unstarted. Build calls Start
            // straight after it, with "classic" as the default skin, which is the id of the first
            // skin in the list.
            var scene = new GameScene(seed);
            scene.Start(activeSkin);
            return scene;
        }

        /// <summary>
        /// Builds everything under the two inactive roots; nothing runs until Start.
        /// </summary>
        public GameScene(int seed = 1)
        {
            // Seeding comes before any object is created, so anything that draws from
            // UnityEngine.Random afterwards sees a sequence fixed by seed. The same seed, default
            // 1, repeats the same sequence.
            Random.InitState(seed);

            // Each root is deactivated right after creation, before any child exists. Components
            // added under an inactive root get no Awake or OnEnable. The wiring below can
            // therefore fill fields in any order without a component running against half-set
            // references.
            PrefabsRoot = new GameObject("Prefabs");
            PrefabsRoot.SetActive(false);
            SceneRoot = new GameObject(SceneName);
            SceneRoot.SetActive(false);

            #region Prefabs

            // The segment template gets two cap children with blank sprites, a LineRenderer 0.4
            // wide at its start and an EdgeCollider2D. The Segment component receives the cap
            // GameObjects themselves, not their SpriteRenderers, as its start and end decorators.
            SegmentPrefab = Go("Segment", PrefabsRoot);
            var startCap = Go("Start Cap", SegmentPrefab);
            var endCap = Go("End Cap", SegmentPrefab);
            Add<SpriteRenderer>(startCap).sprite = Blank("cap");
            Add<SpriteRenderer>(endCap).sprite = Blank("cap");
            Add<LineRenderer>(SegmentPrefab).startWidth = 0.4f;
            Add<EdgeCollider2D>(SegmentPrefab);
            Add<Segment>(SegmentPrefab, ("startDecorator", startCap), ("endDecorator", endCap));

            // The coin's circle is a trigger, so it reports overlaps without blocking the player's
            // body. SoftCurrencyController sits beside it on the same template.
            CoinPrefab = Go("Coin", PrefabsRoot);
            Add<SpriteRenderer>(CoinPrefab).sprite = Blank("coin");
            Add<CircleCollider2D>(CoinPrefab).isTrigger = true;
            Add<SoftCurrencyController>(CoinPrefab);

            // The activator and deactivator templates are built the same way: Trigger gives each a
            // trigger circle of radius 1. They differ only in the external component added
            // afterwards.
            ActivatorPrefab = Go("Loop Activator", PrefabsRoot);
            Trigger(ActivatorPrefab, 1f);
            Add<ExternalActivator>(ActivatorPrefab);

            DeactivatorPrefab = Go("Loop Deactivator", PrefabsRoot);
            Trigger(DeactivatorPrefab, 1f);
            Add<ExternalDeactivator>(DeactivatorPrefab);

            // This template carries only a ParticleSystem. CrashParticles receives it later as its
            // template.
            CrashParticlesPrefab = Go("Crash Particles", PrefabsRoot);
            Add<ParticleSystem>(CrashParticlesPrefab);

            // The bot's children stack upward from its centre: flag at 0.6, name at 1.4 and place
            // at 2. The glow child stays at the centre.
            BotPrefab = Go("Bot", PrefabsRoot);
            var botFlag = Go("Flag", BotPrefab, new Vector3(0f, 0.6f, 0f));
            var botGlow = Go("Glow", BotPrefab);
            var botName = Go("Name", BotPrefab, new Vector3(0f, 1.4f, 0f));
            var botPlace = Go("Place", BotPrefab, new Vector3(0f, 2f, 0f));
            Add<SpriteRenderer>(botFlag);
            // Alpha 0.5 makes the glow half transparent over the body sprite, the same value the
            // player's glow gets.
            Add<SpriteRenderer>(botGlow).color = new Color(1f, 1f, 1f, 0.5f);
            // Kept in a local so that the same Rigidbody2D is passed to the bot's GroundController
            // as its body.
            var botBody = Add<Rigidbody2D>(BotPrefab);
            Add<CircleCollider2D>(BotPrefab).radius = 0.5f;
            // Uses the same ray distance of 0.9 and the same GroundLayers mask as the player's
            // GroundController, with a body circle of radius 0.5 in both cases.
            var botGround = Add<GroundController>(BotPrefab, ("rayDistance", 0.9f), ("groundLayers", GroundLayers), ("body", botBody));
            var botTrail = Add<TrailRenderer>(BotPrefab);
            // The bot moves with maxMoveVelocity 12 and moveForce 900, against 14.5 and 1000 for
            // the player. bodySprite is added to the bot root itself, and the glow SpriteRenderer
            // is fetched with GetComponent because it was added a few lines above.
            Add<BotController>(BotPrefab,
                ("maxMoveVelocity", 12f), ("moveForce", 900f), ("spawnVelocityRatio", 0.5f),
                ("bodySprite", Add<SpriteRenderer>(BotPrefab)), ("decoratorSprite", Add<SpriteRenderer>(Go("Decorator", BotPrefab))),
                ("sprites", new[] { botGlow.GetComponent<SpriteRenderer>() }), ("groundController", botGround),
                ("flag", botFlag.GetComponent<SpriteRenderer>()), ("trailRenderer", botTrail),
                ("textMesh", Add<TextMesh>(botName)), ("skinRotator", Add<SkinRotator>(botFlag, ("degreesPerSecond", 180f))));
            // The factory wires the display and switches it on once its references are set.
            Add<BotPositionDisplay>(BotPrefab, ("animator", Add<Animator>(BotPrefab)), ("currentPosition", Add<TextMesh>(botPlace)),
                ("updatePositionDuration", 0.4f)).enabled = false;

            #endregion

            #region Assets

            // Uses the delegate overload of Asset, assigning public members directly. Each Curve
            // pairs a key range with a value range. For example, TimeScale has keys 0 to 10 with
            // values 1 to 1.3, and CrashVelocityToDamage maps 6 to 16 onto 0 to 3. Start registers
            // this asset with HApi.
            CustomConfig = Asset<GameCustomConfig>("GameCustomConfig", c =>
            {
                c.TimeScale = Curve(0f, 10f, 1f, 1.3f);
                c.CrashAngleToDamage = Curve(20f, 60f, 0f, 1f);
                c.CrashVelocityToDamage = Curve(6f, 16f, 0f, 3f);
                c.CurrencyProbabilityRatio = 1f;
            });
            // Level lengths run from 220 at key 0 to 500 at key 10. The same PathLevelController
            // asset goes to Level, LevelFinish, Path, PartProviderWrapper and MapProgress.
            PathLevelController = Asset<PathLevelController>("Path Level Controller", ("levelLengths", Curve(0f, 10f, 220f, 500f)));

            // Pools start at 20 coins, 40 segments, and 2 each of loop activators and
            // deactivators. Each wrapper instance is shared by its factory and its users further
            // down (path, collector, sound, continue), so they all see one pool.
            CurrencyPoolWrapper = Asset<CurrencyPoolWrapper>("Currency Pool", ("startPoolSize", 20));
            SegmentPoolWrapper = Asset<SegmentPoolWrapper>("Segment Pool", ("startPoolSize", 40));
            ActivatorPoolWrapper = Asset<ExternalActivatorPoolWrapper>("External Activator Pool", ("startPoolSize", 2));
            DeactivatorPoolWrapper = Asset<ExternalDeactivatorPoolWrapper>("External Deactivator Pool", ("startPoolSize", 2));
            // The provider gets the same CurrencyPoolWrapper as the coin factory and collector, so
            // coins placed on parts come from that shared pool.
            var currencyProvider = Asset<SoftCurrencyProvider>("Currency Provider", ("currencyPoolWrapper", CurrencyPoolWrapper));

            var edgePoints = Asset<EdgePointsProviderWrapper>("Edge Points Provider", ("ratio", 2));
            // One join point is added at each end of a line. The start points come from the
            // middle-join provider and the end points from the counter-join provider.
            var linePoints = Asset<LinePointsProviderWrapper>("Line Points Provider",
                ("numOfStartJoinPoints", 1), ("numOfEndJoinPoints", 1),
                ("startJoinPointsProviderWrapper", Asset<MiddleJoinPointsProviderWrapper>("Middle Join Points Provider")),
                ("endJoinPointsProviderWrapper", Asset<CounterJoinPointsProviderWrapper>("Counter Join Points Provider")));
            // A single segment initializer is shared by all four part initializers. They therefore
            // all take segments from the one SegmentPoolWrapper at density 2 and use the same edge
            // and line point providers.
            var segmentInitializer = Asset<SegmentInitializerWrapper>("Segment Initializer",
                ("density", 2f), ("segmentPoolWrapper", SegmentPoolWrapper), ("edgePointsProviderWrapper", edgePoints), ("linePointsProviderWrapper", linePoints));
            // The converters are shared: the line converter by the line and loop initializers, the
            // curve converter by hill and loop, and the corner converter by the ramp only.
            var lineConverter = Asset<LineDataConverterWrapper>("Line Data Converter");
            var curveConverter = Asset<CurveDataConverterWrapper>("Curve Data Converter");
            var cornerConverter = Asset<CornerDataConverterWrapper>("Corner Data Converter");
            var lineInitializer = Asset<LineInitializerWrapper>("Line Initializer",
                ("segmentInitializerWrapper", segmentInitializer), ("lineDataConverterWrapper", lineConverter));
            var hillInitializer = Asset<HillIinitializerWrapper>("Hill Initializer",
                ("segmentInitializerWrapper", segmentInitializer), ("curveDataConverterWrapper", curveConverter), ("softCurrencyProvider", currencyProvider));
            var rampInitializer = Asset<JumpingRampInitializerWrapper>("Jumping Ramp Initializer",
                ("segmentInitializerWrapper", segmentInitializer), ("cornerDataConverterWrapper", cornerConverter), ("softCurrencyProvider", currencyProvider));
            // The loop initializer is the only one given the external activator and deactivator
            // pools. Hill, ramp and loop all share the one coin provider.
            var loopInitializer = Asset<LoopInitializerWrapper>("Loop Initializer",
                ("segmentInitializerWrapper", segmentInitializer), ("lineDataConverterWrapper", lineConverter), ("curveDataConverterWrapper", curveConverter),
                ("externalActivatorPoolWrapper", ActivatorPoolWrapper), ("externalDeactivatorPoolWrapper", DeactivatorPoolWrapper), ("softCurrencyProvider", currencyProvider));

            // Each line is a LineConfig asset whose length is the Range(min, max) passed here.
            IdleLine = Line("Idle Line", 25f, 25f);
            StartLine = Line("Start Line", 30f, 30f);
            FinishLine = Line("Finish Line", 30f, 30f);
            JoinLine = Line("Horizontal Join", 4f, 8f);
            ContinueLine = Line("Continue Line", 25f, 25f);

            // Coins are keyed by the part's start x: a little more likely further along the track.
            CurrencyProbability = Asset<CurrencyProbabilityConfig>("Currency Probability", c =>
            {
                // Must be created before Hill, JumpingRamp and Loop below. Coins copies the
                // CurrencyProbability field into each SoftCurrencyConfig at call time, so a later
                // assignment would leave them holding null. The level curve is 1 at both ends, so
                // level never changes it. Progress goes from 0.7 at key 0 to 0.95 at key 2000.
                c.LevelProbability = Curve(0f, 10f, 1f, 1f);
                c.ProgressProbability = Curve(0f, 2000f, 0.7f, 0.95f);
            });

            // Hills rise and fall by about the same height, so the track keeps near its base.
            Hill = Asset<HillConfig>("Hill", ("groupConfig", Group("Hills", 1, 1, 20)), ("probability", Probability("Hill Probability", 0.5f, 0.4f, 1f, 0.8f)),
                ("slopes", new[] { Slope("Slope Up", 10f, 14f, 2.5f, 3f), Slope("Slope Down", 10f, 14f, -3f, -2.5f) }),
                ("softCurrency", Coins("Hill Coins", new Vector3(-1.5f, 3.3f), new Vector3(0f, 3.5f), new Vector3(1.5f, 3.3f))));
            // Ramps use group 2, interval 2 and maxCount 4, against 1, 1 and 20 for hills. Their
            // weight goes from 0.7 to 0.9 over levels and from 0.8 to 1 across a level. The two
            // ramps mirror each other in height (2 to 2.5 up, -2.5 to -2 down) with a gap of 3 to
            // 5. The coin arc climbs 3.2, 3.8, 4.2 from left to right.
            JumpingRamp = Asset<JumpingRampConfig>("Jumping Ramp", ("groupConfig", Group("Ramps", 2, 2, 4)), ("probability", Probability("Ramp Probability", 0.7f, 0.9f, 0.8f, 1f)),
                ("distance", Range(3f, 5f)), ("leftRamp", Corner("Ramp Up", 7f, 9f, 2f, 2.5f)), ("rightRamp", Corner("Ramp Down", 7f, 9f, -2.5f, -2f)),
                ("softCurrency", Coins("Ramp Coins", new Vector3(-1.5f, 3.2f), new Vector3(0f, 3.8f), new Vector3(1.5f, 4.2f))));
            // Loops are group 3 with at most 2 per group. The radius is 2.5 to 2.8, and the
            // straight lead-in and lead-out are each 6 to 8 long. Their three coins sit flat at
            // height 0.6, unlike the raised arcs of hills and ramps.
            Loop = Asset<LoopConfig>("Loop", ("groupConfig", Group("Loops", 3, 3, 2)), ("probability", Probability("Loop Probability", 0.6f, 0.9f, 0.6f, 1f)),
                ("startLength", Range(6f, 8f)), ("endLength", Range(6f, 8f)), ("joinLength", Range(1.5f, 2f)), ("radius", Range(2.5f, 2.8f)), ("stiffness", Range(0.5f, 0.55f)),
                ("softCurrency", Coins("Loop Coins", new Vector3(-1.5f, 0.6f), new Vector3(0f, 0.6f), new Vector3(1.5f, 0.6f))));

            // Left and right use identical limits: a minimum drawn from the range 5 to 10 and a
            // maximum of 150, matching the displayed range of 0 to 150.
            IndicatorsConfig = Asset<DistanceIndicatorsConfig>("Distance Indicators Config", c =>
            {
                c.ActiveLeftBotDistanceMin = Range(5f, 10f);
                c.ActiveLeftBotDistanceMax = 150f;
                c.ActiveRightBotDistanceMin = Range(5f, 10f);
                c.ActiveRightBotDistanceMax = 150f;
                c.DistanceDisplayRange = Range(0f, 150f);
            });
            // One instance is shared by both arrows, so changing TargetFollowSpeed affects left
            // and right together.
            var indicatorConfig = Asset<DistanceIndicatorConfig>("Distance Indicator Config", c => c.TargetFollowSpeed = 0.2f);

            // Six skins are defined, and only "ghost" rotates. Each id also names that skin's
            // sprites and its three ColorConfig assets, while the second argument becomes the
            // bot's name.
            var skinList = new List<SkinItemConfig>
            {
                Skin("classic", "Sandy", false, new Color(0.9f, 0.7f, 0.3f), new Color(0.4f, 0.3f, 0.2f), new Color(1f, 0.9f, 0.5f)),
                Skin("neon", "Volt", false, new Color(0.2f, 1f, 0.6f), new Color(0.1f, 0.2f, 0.3f), new Color(0.3f, 1f, 1f)),
                Skin("desert", "Dune", false, new Color(0.8f, 0.5f, 0.2f), new Color(0.5f, 0.3f, 0.1f), new Color(1f, 0.6f, 0.2f)),
                Skin("ocean", "Wave", false, new Color(0.2f, 0.4f, 1f), new Color(0.1f, 0.2f, 0.5f), new Color(0.4f, 0.7f, 1f)),
                Skin("lava", "Ember", false, new Color(1f, 0.3f, 0.1f), new Color(0.3f, 0.1f, 0.1f), new Color(1f, 0.5f, 0.2f)),
                Skin("ghost", "Spin", true, new Color(0.9f, 0.9f, 1f), new Color(0.5f, 0.5f, 0.6f), new Color(0.8f, 0.8f, 1f)),
            };
            // Name is assigned directly, while the items list goes through Set by name. Both
            // happen inside the same delegate that Asset runs.
            Skins = Asset<SkinCategoryConfig>("Skin Category", c => { c.Name = SkinCategory; Set(c, ("items", skinList)); });

            GroundMaterial = new Material { name = "Ground" };
            // Three themes, each with a light colour followed by a darker one. The same array goes
            // to all four colour switchers so the top bar, sky, dust and ground change together.
            var themes = new[]
            {
                Theme(new Color(0.95f, 0.8f, 0.5f), new Color(0.75f, 0.55f, 0.3f)),
                Theme(new Color(0.6f, 0.8f, 0.95f), new Color(0.3f, 0.5f, 0.7f)),
                Theme(new Color(0.9f, 0.5f, 0.4f), new Color(0.6f, 0.25f, 0.2f)),
            };

            #endregion

            #region Scene objects

            // Grouping objects only. Pools sits under Path, so the factories and the coin
            // collector are children of the path object.
            var core = Go("Core", SceneRoot);
            var input = Go("Input", SceneRoot);
            var levels = Go("Levels", SceneRoot);
            var path = Go("Path", SceneRoot);
            var pools = Go("Pools", path);
            var botsRoot = Go("Bots", SceneRoot);
            var sound = Go("Sound", SceneRoot);
            var environment = Go("Environment", SceneRoot);
            var hud = Go("HUD", SceneRoot);
            var sdk = Go("SDK", SceneRoot);

            // Player, camera and camera target all start at x 12, so the camera begins centred on
            // the player. The camera's z of -10 keeps it in front of the z 0 plane the game
            // objects use.
            Player = Go("Player", SceneRoot, new Vector3(12f, 0.6f, 0f));
            Player.tag = TagsManager.Player;
            var cameraObject = Go("Camera", SceneRoot, new Vector3(12f, 0f, -10f));
            var targetObject = Go("Camera Target", SceneRoot, new Vector3(12f, 0f, 0f));
            var levelStart = Go("Level Start", path);
            // The lava object sits 25 below the origin. Its edge collider lies at local y 0, so
            // the deadly line is at y -25 in the root's space.
            var lavaObject = Go("Lava", SceneRoot, new Vector3(0f, -25f, 0f));
            lavaObject.tag = TagsManager.Lava;
            var meshObject = Go("Ground Mesh", path);

            // Components first: the references between them are wired below, as the editor keeps them.
            PlayerBody = Add<Rigidbody2D>(Player);
            // The solid body circle has radius 0.5, the same as a bot's.
            Add<CircleCollider2D>(Player).radius = 0.5f;
            // A wider trigger picks up coins and meets the activators and the lava.
            var playerTrigger = Player.AddComponent<CircleCollider2D>();
            // The trigger above is created with AddComponent directly, not Add. Add would return
            // the 0.5 body collider just added, and making that one a trigger would leave the
            // player with no solid collider at all.
            playerTrigger.isTrigger = true;
            playerTrigger.radius = 0.8f;
            // These player components are added empty here and wired in the Player region. Many of
            // them reference each other and the level controllers, so each must exist before any
            // Set can pass it.
            PlayerGround = Add<GroundController>(Player);
            Movement = Add<PlayerMovementController>(Player);
            Landing = Add<PlayerLandingController>(Player);
            Health = Add<PlayerHealthController>(Player);
            Booster = Add<PlayerBooster>(Player);
            Look = Add<PlayerLookController>(Player);
            PlayerTime = Add<PlayerTimeController>(Player);
            PlayerTrail = Add<TrailRenderer>(Player);
            Add<PlayerTrailController>(Player);
            Sparks = Add<SparksController>(Player);
            SpeedUp = Add<SpeedUpController>(Player);

            // The core and level controllers are likewise created bare, so every cross-reference
            // in the Core, levels and path region below already has its target.
            Gameplay = Add<GameplayController>(core);
            GameMain = Add<GameMainController>(core);
            Continue = Add<ContinueController>(core);
            Pause = Add<PauseController>(core);
            TimeScale = Add<TimeScaleController>(core);
            Store = Add<StoreController>(core);
            Customizing = Add<GameCustomizing>(core);
            Input = Add<InputController>(input);
            Level = Add<LevelController>(levels);
            LevelPrepare = Add<LevelPrepareController>(levels);
            LevelBegin = Add<LevelBeginController>(levels);
            LevelFinish = Add<LevelFinishController>(levels);
            LevelContinue = Add<LevelContinueController>(levels);

            Path = Add<PathController>(path);
            PartProviderWrapper = Add<PartProviderWrapper>(path);
            PathStorage = Add<LevelPathStorage>(path);
            GroundMeshFilter = Add<MeshFilter>(meshObject);
            GroundMesh = Add<MeshController>(meshObject);
            // The level start trigger is 1 wide and 6 tall at the path origin. Its Activator is
            // passed to both PathController and LevelBeginController.
            Add<BoxCollider2D>(levelStart, ("isTrigger", true), ("size", new Vector2(1f, 6f)));
            LevelStartActivator = Add<Activator>(levelStart);
            // The lava edge spans x from -500 to 200000, which covers the whole horizontal range
            // of the track.
            Add<EdgeCollider2D>(lavaObject).points = new[] { new Vector2(-500f, 0f), new Vector2(200000f, 0f) };
            Lava = Add<Lava>(lavaObject);

            Bots = Add<BotsController>(botsRoot);
            BotFactory = Add<BotFactory>(botsRoot);
            BotInitializer = Add<BotInitializer>(botsRoot);
            CurrentPosition = Add<CurrentPositionController>(botsRoot);

            Camera = Add<CinemachineVirtualCamera>(cameraObject);
            CameraDistance = Add<CameraDistanceController>(cameraObject);
            // A shake lasts 0.3 s with amplitude 0.1. CameraShaker receives this ItemShaker once
            // it is added near the end.
            CameraShake = Add<ItemShaker>(cameraObject, ("duration", 0.3f), ("amplitude", 0.1f));
            CameraTarget = Add<FakeTarget>(targetObject);
            ScreenRatio = Add<ScreenRatioController>(cameraObject);

            #endregion

            #region Player

            // The skin child carries SkinSprite and its own SkinRotator turning at 180 degrees per
            // second, the same rate as the bots' flag.
            var skinObject = Go("Skin", Player);
            SkinSprite = Add<SpriteRenderer>(skinObject);
            var glow = Add<SpriteRenderer>(Go("Glow", Player));
            glow.color = new Color(1f, 1f, 1f, 0.5f);
            SparksParticles = Add<ParticleSystem>(Go("Sparks", Player, new Vector3(0f, -0.5f, 0f)));
            SpeedUpParticles = Add<ParticleSystem>(Go("Speed Up", Player));
            GlowParticles = Add<ParticleSystem>(Go("Glow Particles", Player));
            var playerPlace = Add<TextMesh>(Go("Place", Player, new Vector3(0f, 1.5f, 0f)));
            // Map and its Marker child are created inline. MapProgress is later added to the Map
            // object by going back up from the marker's parent transform.
            var mapMarker = Go("Marker", Go("Map", hud));
            MapMarker = mapMarker.transform;

            // The player's ground check uses the same values as the bot template: ray 0.9,
            // GroundLayers, and the player's own Rigidbody2D.
            Set(PlayerGround, ("rayDistance", 0.9f), ("groundLayers", GroundLayers), ("body", PlayerBody));
            // Ground speed is capped at 14.5, with 10 when idle. The fly-down force of 400 pushes
            // along (1, -1), forward and down. Movement is given all four level controllers so it
            // can react to each phase.
            Set(Movement, ("maxMoveVelocity", 14.5f), ("maxIdleVelocity", 10f), ("moveForce", 1000f), ("flyDownForce", 400f),
                ("flyDownDirection", new Vector2(1f, -1f)), ("slowDownRatio", 0.5f), ("groundController", PlayerGround),
                ("levelFinishController", LevelFinish), ("levelPrepareController", LevelPrepare), ("levelStartController", LevelBegin),
                ("levelContinueController", LevelContinue));
            // A landing counts as perfect within 25 degrees after a flight of at least 0.4 s.
            // Landing also gets Health.
            Set(Landing, ("maxPerfectLandingAngle", 25f), ("minPerfectFlightDuration", 0.4f), ("groundController", PlayerGround), ("playerHealthController", Health));
            // A maximum of 4 with a step of 1 gives four equal steps from full to empty: 4 / 1 =
            // 4.
            Set(Health, ("maxHealth", 4f), ("healthStep", 1f));
            // Boost lasts 1.5 s and then fades over 1 s. It allows up to 19, above Movement's 14.5
            // cap.
            Set(Booster, ("boostDuration", 1.5f), ("boostFadeDuration", 1f), ("boostForce", 1500f), ("maxBoostVelocity", 19f),
                ("playerLandingController", Landing), ("playerMovementController", Movement));
            // bodySprite is a new SpriteRenderer on the Player root, because the sprites added so
            // far sit on child objects. The glow array holds the single half-transparent glow
            // sprite made above.
            Set(Look, ("speedRange", Range(6f, 18f)), ("skinSprite", SkinSprite), ("bodySprite", Add<SpriteRenderer>(Player)),
                ("decoratorSprite", Add<SpriteRenderer>(Go("Decorator", Player))), ("glowSprites", new[] { glow }), ("playerPosition", playerPlace),
                ("playerMapIndicator", Add<Image>(mapMarker)), ("skinRotator", Add<SkinRotator>(skinObject, ("degreesPerSecond", 180f))),
                ("playerBody", PlayerBody), ("trailRenderer", PlayerTrail), ("particleSystem", GlowParticles));
            Set(PlayerTime, ("levelBeginController", LevelBegin), ("levelContinueController", LevelContinue), ("levelFinishController", LevelFinish),
                ("playerHealthController", Health));
            // Nested resolves the private enum SparksController.ShowTypeEnum to its OnGround
            // value. The spark rate scales from 0 to 40 over speeds of 2 to 16.
            Set(Sparks, ("showType", Nested<SparksController>("ShowTypeEnum", "OnGround")), ("rateOverTime", Range(0f, 40f)), ("speedRange", Range(2f, 16f)),
                ("particleSystems", new[] { SparksParticles }), ("groundController", PlayerGround), ("playerBody", PlayerBody), ("inputController", Input));
            Set(SpeedUp, ("trailParticles", SpeedUpParticles), ("inputController", Input));
            // DeathController shares the player's single PlayerHealthController.
            Add<DeathController>(Player, ("healthController", Health));

            // The lead car is trolley 0, so it falls last; the carts ride behind it, numbered from 1. The
            // stand-in has no joints: the carts are kinematic children that keep their place in the train.
            TrolleyBodies = new Rigidbody2D[4];
            // Trolley 0 is the player root itself and shares PlayerBody, so only indices 1 to 3
            // get new objects in the loop.
            Trolleys = new TrolleyController[4];
            TrolleyBodies[0] = PlayerBody;
            Trolleys[0] = Add<TrolleyController>(Player, ("number", 0), ("fallDelay", 0.3f), ("healthController", Health));
            // Cart i sits 1.1 × i behind the player. For example, i = 1, 2 and 3 land at x -1.1,
            // -2.2 and -3.3. Each cart gets a radius 0.4 circle and the same 0.3 s fall delay and
            // health controller.
            for (int i = 1; i < TrolleyBodies.Length; i++)
            {
                var cart = Go("Cart " + i, Player, new Vector3(-1.1f * i, 0f, 0f));
                Add<SpriteRenderer>(cart).sprite = Blank("cart");
                TrolleyBodies[i] = Add<Rigidbody2D>(cart, ("isKinematic", true));
                Add<CircleCollider2D>(cart).radius = 0.4f;
                Trolleys[i] = Add<TrolleyController>(cart, ("number", i), ("fallDelay", 0.3f), ("healthController", Health));
            }

            #endregion

            #region Core, levels and path

            // GameplayController is wired to GameMain, Pause, TimeScale, PathStorage, Input and
            // Customizing, all created bare above.
            Set(Gameplay, ("gameMainController", GameMain), ("pauseController", Pause), ("timeScaleController", TimeScale),
                ("levelPathStorage", PathStorage), ("inputController", Input), ("gameCustomizing", Customizing));
            Set(GameMain, ("continueController", Continue), ("gameplayController", Gameplay), ("playerHealthController", Health));
            // startOffset (12, 0.55) lies next to the player's initial (12, 0.6), and
            // trolleySpacing 1.1 equals the carts' spacing in the loop above. trolleyBodies is the
            // same array instance.
            Set(Continue, ("startOffset", new Vector3(12f, 0.55f, 0f)), ("trolleySpacing", new Vector3(1.1f, 0f, 0f)), ("pathController", Path),
                ("timeScaleController", TimeScale), ("currencyPoolWrapper", CurrencyPoolWrapper), ("trolleyBodies", TrolleyBodies));
            Set(TimeScale, ("levelController", Level));
            // With alwaysContinue false, continuing is not forced by the customizing component.
            Set(Customizing, ("alwaysContinue", false));

            // The level controller connects the gameplay, path and level-length config with the
            // prepare and finish phases. LevelBegin and LevelContinue are reached through the
            // other controllers.
            Set(Level, ("gameplayController", Gameplay), ("pathController", Path), ("pathLevelController", PathLevelController),
                ("levelPrepareController", LevelPrepare), ("levelFinishController", LevelFinish));
            Set(LevelBegin, ("levelStartActivator", LevelStartActivator), ("levelPrepareController", LevelPrepare));
            // Results show for 2.5 s. LevelFinish reads the player's transform, the bots and the
            // level lengths.
            Set(LevelFinish, ("resultDuration", 2.5f), ("player", Player.transform), ("pathLevelController", PathLevelController), ("botsController", Bots),
                ("playerHealthController", Health), ("levelBeginController", LevelBegin), ("levelContinueController", LevelContinue));
            Set(LevelContinue, ("inputController", Input), ("playerHealthController", Health), ("levelPrepareController", LevelPrepare));

            // The track starts at the origin with horizontal joins enabled. It keeps a 50-unit
            // visible offset ahead and cleans up every 0.4 s. It takes all four pools, the ground
            // mesh and the level start activator.
            Set(Path, ("startPosition", Vector3.zero), ("visibleOffset", 50f), ("cleanUpInterval", 0.4f), ("addJoins", true),
                ("playerTransform", Player.transform), ("partProviderWrapper", PartProviderWrapper), ("segmentPoolWrapper", SegmentPoolWrapper),
                ("activatorPoolWrapper", ActivatorPoolWrapper), ("deactivatorPoolWrapper", DeactivatorPoolWrapper), ("meshController", GroundMesh),
                ("pathLevelController", PathLevelController), ("levelStartActivator", LevelStartActivator), ("currencyProbabilityConfig", CurrencyProbability));
            // One config per part kind is passed, each wrapped in a one-element array. The five
            // lines and the four initializers built in Assets are handed over here.
            Set(PartProviderWrapper, ("idleLine", IdleLine), ("startLine", StartLine), ("finishLine", FinishLine), ("horizontalJoin", JoinLine),
                ("continueLine", ContinueLine), ("hills", new[] { Hill }), ("jumpingRamps", new[] { JumpingRamp }), ("loops", new[] { Loop }),
                ("lineInitializerWrapper", lineInitializer), ("hillInitializerWrapper", hillInitializer), ("jumpingRampInitializerWrapper", rampInitializer),
                ("loopInitializerWrapper", loopInitializer), ("pathLevelController", PathLevelController), ("levelPathStorage", PathStorage));
            // The ground mesh uses 300 vertices and a base at y -30, below the lava line at -25.
            Set(GroundMesh, ("numOfVertices", 300), ("baseY", -30f));

            // Each factory gets its own child under Pools. It receives that child as its parent,
            // the matching template, and the pool wrapper named by the tuple.
            Factory<SegmentFactory>("Segments", pools, SegmentPrefab, ("segmentPoolWrapper", SegmentPoolWrapper));
            Factory<CurrencyFactory>("Coins", pools, CoinPrefab, ("currencyPoolWrapper", CurrencyPoolWrapper));
            Factory<ExternalActivatorFactory>("Loop Activators", pools, ActivatorPrefab, ("externalActivatorPoolWrapper", ActivatorPoolWrapper));
            Factory<ExternalDeactivatorFactory>("Loop Deactivators", pools, DeactivatorPrefab, ("externalDeactivatorPoolWrapper", DeactivatorPoolWrapper));
            // The collector uses a 20-unit margin and watches the player's transform. It shares
            // CurrencyPoolWrapper with the coin factory.
            CurrencyCollector = Add<CurrencyGarbageCollector>(pools, ("deactivateCurrencyMargin", 20f), ("player", Player.transform),
                ("currencyPoolWrapper", CurrencyPoolWrapper));

            #endregion

            #region Bots and sound

            // Four bots spawn 2 ahead of and 0.1 above the player, each one 1.5 further back than
            // the last.
            Set(Bots, ("botsCount", 4), ("spawnOffset", new Vector3(2f, 0.1f, 0f)), ("spawnSpacing", new Vector3(-1.5f, 0f, 0f)), ("botFactory", BotFactory),
                ("botInitializer", BotInitializer), ("levelPrepareController", LevelPrepare), ("levelFinishController", LevelFinish), ("player", Player.transform));
            Set(BotFactory, ("botTemplate", BotPrefab), ("levelBeginController", LevelBegin), ("levelFinishController", LevelFinish));
            // Bot speeds come from 8 to 12. Bots read looks from the same Skins asset the store
            // uses.
            Set(BotInitializer, ("speedRange", Range(8f, 12f)), ("skinCategoryConfig", Skins));
            Set(CurrentPosition, ("botsController", Bots));

            // Thirteen sounds, one per SoundTypeEnum value listed. Only the coin sound has pitch
            // variants.
            SoundPlayer = Add<SoundPlayer>(sound, ("sounds", new[]
            {
                Sfx(SoundData.SoundTypeEnum.SimpleLanding, "land-simple"),
                Sfx(SoundData.SoundTypeEnum.PerfectLanding, "land-perfect"),
                Sfx(SoundData.SoundTypeEnum.CrashLanding, "land-crash"),
                Sfx(SoundData.SoundTypeEnum.TrolleyEngine, "engine"),
                Sfx(SoundData.SoundTypeEnum.CurrencyCollected, "coin", 1f, 1.1f, 1.2f),
                Sfx(SoundData.SoundTypeEnum.CountDownThree, "count-3"),
                Sfx(SoundData.SoundTypeEnum.CountDownTwo, "count-2"),
                Sfx(SoundData.SoundTypeEnum.CountDownOne, "count-1"),
                Sfx(SoundData.SoundTypeEnum.CountDownGo, "count-go"),
                Sfx(SoundData.SoundTypeEnum.FinishVictory, "finish-victory"),
                Sfx(SoundData.SoundTypeEnum.FinishFailure, "finish-failure"),
                Sfx(SoundData.SoundTypeEnum.PositionGained, "place-gained"),
                Sfx(SoundData.SoundTypeEnum.PositionLost, "place-lost"),
            }));
            // The count-down display is not set here because CountDown does not exist yet. It is
            // filled in right after CountDown is created.
            Sound = Add<SoundController>(sound, ("engineType", Nested<SoundController>("EngineTypeEnum", "OnGround")), ("minCrashSoundValue", 0.5f),
                ("minTrolleyEngineVelocity", 0.5f), ("trolleyEngineFrequency", 0.25f), ("trolleyEnginePitchRange", Range(0.8f, 1.6f)),
                ("speedRange", Range(0f, 18f)), ("soundPlayer", SoundPlayer), ("groundController", PlayerGround), ("playerLandingController", Landing),
                ("playerMovementController", Movement), ("currencyPoolWrapper", CurrencyPoolWrapper), ("playerBody", PlayerBody),
                ("currentPositionController", CurrentPosition), ("levelBeginController", LevelBegin), ("levelContinueController", LevelContinue),
                ("levelFinishController", LevelFinish));
            // One music clip is played at volume 0.6 and pitch 1.
            Music = Add<MusicController>(sound, ("musicData", new MusicData { Clip = Clip("music-dunes"), Volume = 0.6f, Pitch = 1f }));

            #endregion

            #region Output, camera and SDK

            var countDownObject = Go("Count Down", hud);
            // Counts down from 3 at 1 s intervals, reacting to LevelPrepare.
            CountDown = Add<CountDownDisplay>(countDownObject, ("interval", 1f), ("countFrom", 3), ("text", Add<Text>(countDownObject)),
                ("animator", Add<Animator>(countDownObject)), ("levelPrepareController", LevelPrepare));
            // This completes SoundController's wiring. It can only run after CountDown exists,
            // which is why it is not part of the Add call above.
            Set(Sound, ("countDownDisplay", CountDown));
            var levelLabel = Go("Level Label", hud);
            // The current level is shown every 0.5 s with a 0.6 s update. The display listens to
            // Level, Health and the begin, continue and finish phases.
            LevelDisplay = Add<CurrentLevelDisplay>(levelLabel, ("interval", 0.5f), ("updateLevelDuration", 0.6f), ("currentLevel", Add<Text>(levelLabel)),
                ("levelController", Level), ("playerHealthController", Health), ("levelBeginController", LevelBegin),
                ("levelContinueController", LevelContinue), ("levelFinishController", LevelFinish));
            var finishLabel = Go("Finish", hud);
            FinishDisplay = Add<FinishLevelDisplay>(finishLabel, ("text", Add<Text>(finishLabel)), ("animator", Add<Animator>(finishLabel)),
                ("levelFinishController", LevelFinish));
            var healthObject = Go("Health Bar", hud);
            // The bar's fill is an Image on a child object. The health display drives that bar
            // from the player's health.
            HealthBar = Add<ProgressBar>(healthObject, ("fill", Add<Image>(Go("Fill", healthObject))));
            HealthDisplay = Add<PlayerHealthDisplay>(healthObject, ("progressBar", HealthBar), ("playerHealthController", Health));
            // Maps the player's x from -200 to 200 onto the Map marker.
            MapProgress = Add<MapProgressIndicator>(mapMarker.transform.parent.gameObject, ("positionRange", Range(-200f, 200f)),
                ("indicator", mapMarker.transform), ("player", Player.transform), ("pathLevelController", PathLevelController), ("levelBeginController", LevelBegin));
            PerfectDisplay = Add<PerfectDisplay>(Go("Perfect", hud), ("delay", 0.2f), ("playerLandingController", Landing));
            var topBar = Go("Top Bar", hud);
            Add<Image>(topBar);
            // ColorSwitcher reads the Level and LevelBegin fields, so every switcher must be
            // created after those are assigned.
            TopBarColors = ColorSwitcher(Add<ImageColorSwitcher>(topBar), themes);
            PauseButton = Add<PauseButton>(Go("Pause Button", hud));
            // The pause button controller waits 0.5 s before showing the button and reacts to
            // level finish.
            PauseButtonController = Add<PauseButtonController>(hud, ("showButtonDelay", 0.5f), ("levelFinishController", LevelFinish));
            LeftIndicator = Indicator("Left Arrow", hud, indicatorConfig);
            RightIndicator = Indicator("Right Arrow", hud, indicatorConfig);
            // Receives both arrows, the shared config, the phase and health controllers, the bots,
            // the player, the path and the camera distance.
            Indicators = Add<DistanceIndicators>(hud, ("config", IndicatorsConfig), ("leftIndicator", LeftIndicator), ("rightIndicator", RightIndicator),
                ("levelBeginController", LevelBegin), ("levelContinueController", LevelContinue), ("levelFinishController", LevelFinish),
                ("playerHealthController", Health), ("botsController", Bots), ("player", Player.transform), ("pathController", Path),
                ("cameraDistanceController", CameraDistance));

            PerfectCircle = Add<PerfectCircle>(Go("Perfect Circle", environment), ("playerLandingController", Landing), ("target", Player.transform));
            CrashBackground = Add<CrashBackground>(Go("Crash Background", environment), ("minShowValue", 1f), ("playerLandingController", Landing));
            PerfectBackground = Add<PerfectBackground>(Go("Perfect Background", environment), ("playerLandingController", Landing));
            // Crash effects show from a value of 0.5, 0.3 above the player, using the crash
            // particles template. The crash background needs 1.
            CrashParticles = Add<CrashParticles>(Go("Crash Effects", environment), ("minShowValue", 0.5f), ("offset", new Vector3(0f, 0.3f, 0f)),
                ("template", CrashParticlesPrefab), ("target", Player.transform), ("playerLandingController", Landing));
            // Set also works on plain objects and returns its target, so the skin entry and its
            // asset are built and nested in one expression.
            Set(Store, ("skin", Set(new SkinEntryConfig(), ("category", Skins),
                ("asset", Set(new SkinAssetConfig(), ("playerLookController", Look), ("crashParticlesController", CrashParticles))))));
            var background = Go("Background", environment);
            Add<SpriteRenderer>(background).sprite = Blank("sky");
            BackgroundColors = ColorSwitcher(Add<SpriteColorSwitcher>(background), themes);
            var dust = Go("Dust", environment);
            DustColors = ColorSwitcher(Add<ParticleColorSwitcher>(dust, ("particleSystem", Add<ParticleSystem>(dust))), themes);
            // Goes on the ground mesh object and uses GroundMaterial. firstColor 1 and numOfColors
            // 2 are passed with themes that each hold two colours.
            GroundColors = ColorSwitcher(Add<MaterialColorSwitcher>(meshObject, ("firstColor", 1), ("numOfColors", 2), ("material", GroundMaterial)), themes);
            // The dev panel's "Green screen" hides the backdrop, leaving the track and the cars.
            Deactivables = new[] { Add<Deactivable>(background), Add<Deactivable>(dust) };

            // Camera size ratio runs from 24 to 40 for player x-velocities of 4 to 18, tweened at
            // speed 2.
            Set(CameraDistance, ("cameraSizeRatio", Range(24f, 40f)), ("tweenSpeed", 2f), ("targetVelocityXRange", Range(4f, 18f)),
                ("targetBody", PlayerBody), ("ratioController", ScreenRatio));
            // The camera target leads the player along (1, 0.2) by 3 to 10 units, and its y is
            // kept at or above -10.
            Set(CameraTarget, ("offsetDirection", new Vector3(1f, 0.2f, 0f)), ("offsetLength", Range(3f, 10f)), ("minY", -10f), ("basePathY", 0f),
                ("targetBody", PlayerBody), ("cameraDistanceController", CameraDistance));
            // Added last on the camera object because it needs Landing and the CameraShake
            // ItemShaker created earlier.
            CameraShaker = Add<CameraShaker>(cameraObject, ("minShakeValue", 1f), ("playerLandingController", Landing), ("itemShaker", CameraShake));
            Tapjoy = Add<TapjoyUnityInit>(sdk);

            #endregion
        }

        /// <summary>
        /// Does what the SDK and the engine do before the scene runs: the config and the active skin,
        /// the screen, the layer collision matrix; then switches the scene on and loads it.
        /// </summary>
        public void Start(string activeSkin = "classic")
        {
            // Config and skin are set before SceneRoot is switched on. They are therefore in place
            // before any component under the root first runs.
            HApi.Utils.RegisterConfig(CustomConfig);
            HApi.Economy.ActivateCustomizationItem(new CustomizationID(SkinCategory, activeSkin));
            // Sets a portrait screen of 1080 by 1920.
            EngineHost.SetScreenSize(1080, 1920);

            // Outside a loop a car meets its entry side; inside it, its exit side; a lost cart meets nothing.
            Physics2D.IgnoreLayerCollision(LayersManager.Default, LayersManager.PathBefore);
            // Layer collision settings in Physics2D are global, not stored in the scene, so they
            // stay in effect after this call.
            Physics2D.IgnoreLayerCollision(LayersManager.WithinLoop, LayersManager.PathBehind);
            // Destroyed is cleared against all five layers, including itself, so a lost cart
            // collides with none of them.
            foreach (var layer in new[] { LayersManager.Default, LayersManager.WithinLoop, LayersManager.Destroyed, LayersManager.PathBehind, LayersManager.PathBefore })
            {
                Physics2D.IgnoreLayerCollision(LayersManager.Destroyed, layer);
            }

            // Activation is the last setup step. It is the first point at which components under
            // SceneRoot can wake, and all their fields are already set.
            SceneRoot.SetActive(true);
            // Loads the scene by the same constant used to name SceneRoot.
            SceneManager.LoadScene(SceneName);
        }

        #region Helpers

        /// <summary>
        /// A mask of three bits: Default, PathBehind and PathBefore. WithinLoop and Destroyed are
        /// not ground for either the player or the bots.
        /// </summary>
        private static readonly LayerMask GroundLayers = (1 << LayersManager.Default) | (1 << LayersManager.PathBehind) | (1 << LayersManager.PathBefore);

        /// <summary>
        /// worldPositionStays false keeps the new object's transform relative to the parent. The
        /// position is then set as a local offset, which defaults to zero.
        /// </summary>
        private static GameObject Go(string name, GameObject parent, Vector3 localPosition = default)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            go.transform.localPosition = localPosition;
            return go;
        }

        /// <summary>
        /// The component of that type on the object (added when missing, e.g. one a RequireComponent
        /// already added), with the given serialized fields set.
        /// </summary>
        private static T Add<T>(GameObject go, params (string, object)[] fields) where T : Component
        {
            // An existing component of type T is reused. Calling Add twice for the same type on
            // one object therefore returns one component, which is why the player's second
            // collider uses AddComponent.
            var component = go.GetComponent<T>() ?? go.AddComponent<T>();
            return Set(component, fields);
        }

        /// <summary>
        /// T is unconstrained, so assets, components and plain data objects all go through here.
        /// Fields are applied in the order given, and with no pairs the target is returned
        /// unchanged.
        /// </summary>
        private static T Set<T>(T target, params (string, object)[] fields)
        {
            foreach (var (name, value) in fields)
            {
                EngineHost.Set(target, name, value);
            }
            return target;
        }

        /// <summary>
        /// The asset is named before its fields are set, inside the loader callback.
        /// </summary>
        private static T Asset<T>(string name, params (string, object)[] fields) where T : ScriptableObject
        {
            return EngineHost.LoadAsset<T>(a => { a.name = name; Set(a, fields); });
        }

        /// <summary>
        /// This overload is for assets whose members are assigned directly instead of by name.
        /// </summary>
        private static T Asset<T>(string name, Action<T> deserialize) where T : ScriptableObject
        {
            return EngineHost.LoadAsset<T>(a => { a.name = name; deserialize(a); });
        }

        /// <summary>A value of a private enum, as the editor stores it.</summary>
        private static object Nested<T>(string enumName, string value)
        {
            // GetNestedType looks only at non-public nested types. Enum.Parse is case-sensitive,
            // so a wrong enum name or value throws instead of returning a default.
            return Enum.Parse(typeof(T).GetNestedType(enumName, BindingFlags.NonPublic), value);
        }

        private static FloatRange Range(float min, float max) => new FloatRange { Min = min, Max = max };

        /// <summary>
        /// Keys and values are two separate ranges. For example, Curve(0, 10, 1, 1.3) gives Keys
        /// {0, 10} and Values {1, 1.3}.
        /// </summary>
        private static ExtendedFloatRange Curve(float fromKey, float toKey, float fromValue, float toValue)
        {
            return new ExtendedFloatRange { Keys = Range(fromKey, toKey), Values = Range(fromValue, toValue) };
        }

        /// <summary>
        /// A sprite with only a name and no texture data.
        /// </summary>
        private static Sprite Blank(string name) => new Sprite { name = name };

        private static AudioClip Clip(string name) => new AudioClip { name = name };

        /// <summary>
        /// Goes through Add, so on an object that already has a circle collider it turns that one
        /// into the trigger.
        /// </summary>
        private static void Trigger(GameObject go, float radius)
        {
            var collider = Add<CircleCollider2D>(go);
            collider.isTrigger = true;
            collider.radius = radius;
        }

        /// <summary>
        /// Every line config gets only a length range.
        /// </summary>
        private static LineConfig Line(string name, float min, float max) => Asset<LineConfig>(name, ("length", Range(min, max)));

        /// <summary>
        /// Sets the group number, interval and maximum count by name. Hills use (1, 1, 20), ramps
        /// (2, 2, 4) and loops (3, 3, 2).
        /// </summary>
        private static GroupConfig Group(string name, int group, int interval, int maxCount)
        {
            return Asset<GroupConfig>(name, ("group", group), ("interval", interval), ("maxCount", maxCount));
        }

        /// <summary>Weight from level 0 to 10, times weight from the level's start to its end.</summary>
        private static ProbabilityConfig Probability(string name, float firstLevel, float tenthLevel, float start, float end)
        {
            // The level curve spans levels 0 to 10 and the progress curve spans 0 to 1. For
            // example, Hill passes (0.5, 0.4, 1, 0.8), so its level weight goes 0.5 → 0.4 and its
            // progress weight goes 1 → 0.8.
            return Asset<ProbabilityConfig>(name, c =>
            {
                c.LevelProbability = Curve(0f, 10f, firstLevel, tenthLevel);
                c.ProgressProbability = Curve(0f, 1f, start, end);
            });
        }

        private static SlopeConfig Slope(string name, float minLength, float maxLength, float minHeight, float maxHeight)
        {
            // Slopes always get stiffness 0.5 to 0.7, while Corner uses a fixed 0.1 to 0.3.
            return Asset<SlopeConfig>(name, ("length", Range(minLength, maxLength)), ("height", Range(minHeight, maxHeight)), ("stiffness", Range(0.5f, 0.7f)));
        }

        private static CornerConfig Corner(string name, float minLength, float maxLength, float minHeight, float maxHeight)
        {
            return Asset<CornerConfig>(name, c =>
            {
                c.Length = Range(minLength, maxLength);
                c.Height = Range(minHeight, maxHeight);
                c.Stiffness = Range(0.1f, 0.3f);
            });
        }

        /// <summary>One coin pattern, offsets from the middle of the part.</summary>
        private SoftCurrencyConfig Coins(string name, params Vector3[] positions)
        {
            // The preset is named after the pattern plus " Preset", and the positions array is
            // stored as given. This is an instance method because it reads the CurrencyProbability
            // field.
            var preset = Asset<SoftCurrencyPresetConfig>(name + " Preset", c => c.Positions = positions);
            return Asset<SoftCurrencyConfig>(name, c =>
            {
                c.Probability = CurrencyProbability;
                c.Presets = new[] { preset };
            });
        }

        private static SkinItemConfig Skin(string id, string botName, bool rotating, Color skin, Color body, Color glow)
        {
            // The asset name is "Skin " plus the id, and the id also names both sprites and the
            // three colour assets.
            return Asset<SkinItemConfig>("Skin " + id, c =>
            {
                c.Id = id;
                c.BotName = botName;
                c.IsRotating = rotating;
                c.SkinSprite = Blank(id);
                c.DecoratorSprite = Blank(id + "-decorator");
                c.SkinColor = Colors(id + " Skin", skin);
                c.BodyColor = Colors(id + " Body", body);
                c.GlowColor = Colors(id + " Glow", glow);
            });
        }

        /// <summary>The boosted colour is the default one lit up.</summary>
        private static ColorConfig Colors(string name, Color color)
        {
            // Lerp halfway to white lightens every channel. For example, classic's skin (0.9, 0.7,
            // 0.3) boosts to (0.95, 0.85, 0.65), and alpha stays 1.
            return Asset<ColorConfig>(name, c =>
            {
                c.Default = color;
                c.Boosted = Color.Lerp(color, new Color(1f, 1f, 1f, 1f), 0.5f);
            });
        }

        /// <summary>
        /// Wraps the colours, in order, into one ColorThemeData.
        /// </summary>
        private static ColorThemeData Theme(params Color[] colors) => new ColorThemeData { Colors = colors };

        private T ColorSwitcher<T>(T switcher, ColorThemeData[] themes) where T : LevelColorSwitcher
        {
            // Every switcher gets a 1 s duration, a 0.1 interval, the shared themes, and the Level
            // and LevelBegin fields as they stand at the time of the call.
            return Set(switcher, ("duration", 1f), ("interval", 0.1f), ("colorThemes", themes), ("levelController", Level), ("levelBeginController", LevelBegin));
        }

        private static SoundData Sfx(SoundData.SoundTypeEnum type, string clip, params float[] pitches)
        {
            // Each sound has one clip at volume 0.5. The pitch array holds whatever was passed:
            // empty for most sounds, and [1, 1.1, 1.2] for the coin.
            return Set(new SoundData(), ("type", type), ("clips", new[] { Clip(clip) }), ("pitches", pitches), ("volume", 0.5f));
        }

        /// <summary>A pool's factory: its clones of the template are kept under its own object.</summary>
        private static T Factory<T>(string name, GameObject parent, GameObject template, (string, object) pool) where T : Component
        {
            // The factory object is passed as its own parent field, so the factory's clones are
            // kept under that object.
            var go = Go(name, parent);
            return Add<T>(go, ("parent", go), ("template", template), pool);
        }

        private static DistanceIndicator Indicator(string name, GameObject parent, DistanceIndicatorConfig config)
        {
            var arrow = Go(name, parent);
            // Each arrow gets Distance, Place and Flag children for its text meshes and sprite,
            // and both arrows share the one config passed in.
            return Add<DistanceIndicator>(arrow, ("config", config), ("distanceText", Add<TextMesh>(Go("Distance", arrow))),
                ("positionText", Add<TextMesh>(Go("Place", arrow))), ("flag", Add<SpriteRenderer>(Go("Flag", arrow))));
        }

        #endregion
    }
}
