/*
 * Holds the track's part configs, scene controllers and initializer wrappers set in the inspector,
 * and builds the PartProvider from them when Init runs. The provider then uses the line configs
 * for fixed track pieces and the hill, jumping ramp and loop arrays for random ones.
 */
using BravoVio.DuneRacer.Common.Wrappers;
using BravoVio.DuneRacer.Configs.Gameplay.Paths.Parts;
using BravoVio.DuneRacer.Configs.Gameplay.Paths.Segments;
using BravoVio.DuneRacer.Paths.Parts.Initializers;
using UnityEngine;

namespace BravoVio.DuneRacer.Paths
{
    /// <summary>
    /// Scene object that builds the part provider, since the provider needs the scene's level path
    /// storage beside the config and initializer assets.
    /// </summary>
    public class PartProviderWrapper : MonoBehaviourWrapper<PartProvider>
    {
        [Header("Settings")]
        [SerializeField]
        private LineConfig idleLine;
        [SerializeField]
        private LineConfig startLine;
        [SerializeField]
        private LineConfig finishLine;
        [SerializeField]
        private LineConfig horizontalJoin;
        [SerializeField]
        private LineConfig continueLine;
        /// <summary>
        /// PartProvider numbers configs as hills, then jumping ramps, then loops, and saves store
        /// that number. Reordering, adding or removing entries in these three arrays therefore
        /// makes stored levels rebuild with other configs.
        /// </summary>
        [SerializeField]
        private HillConfig[] hills;
        [SerializeField]
        private JumpingRampConfig[] jumpingRamps;
        [SerializeField]
        private LoopConfig[] loops;

        [Header("Dependencies")]
        [SerializeField]
        private LineInitializerWrapper lineInitializerWrapper;
        [SerializeField]
        private HillIinitializerWrapper hillInitializerWrapper;
        [SerializeField]
        private JumpingRampInitializerWrapper jumpingRampInitializerWrapper;
        [SerializeField]
        private LoopInitializerWrapper loopInitializerWrapper;
        [SerializeField]
        private PathLevelController pathLevelController;
        [SerializeField]
        private LevelPathStorage levelPathStorage;

        protected override void Init()
        {
            // The five line configs share one type, so swapping two of them here still compiles
            // and silently swaps those lines.
            item = new PartProvider(idleLine, startLine, finishLine, horizontalJoin, continueLine, hills, jumpingRamps, loops,
                lineInitializerWrapper.Item, hillInitializerWrapper.Item, jumpingRampInitializerWrapper.Item, loopInitializerWrapper.Item,
                pathLevelController, levelPathStorage);
        }
    }
}
