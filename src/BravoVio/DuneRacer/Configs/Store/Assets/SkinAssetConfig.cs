/*
 * Applies a chosen skin to the scene by passing the whole item config to the player look
 * controller and tinting crash particles with the skin's glow color.
 */
using System;
using BravoVio.DuneRacer.Configs.Store.Items;
using BravoVio.DuneRacer.Gameplay.Player;
using BravoVio.DuneRacer.Output.Particles;
using UnityEngine;

namespace BravoVio.DuneRacer.Configs.Store.Assets
{
    [Serializable]
    public class SkinAssetConfig : StoreAssetConfig<SkinItemConfig>
    {
        #region Editor

        [SerializeField] private PlayerLookController playerLookController;
        [SerializeField] private CrashParticles crashParticlesController;

        #endregion

        public override void UpdateAsset(SkinItemConfig config)
        {
            playerLookController.Init(config);
            // Only the default glow color reaches the particles; the boosted color is not used
            // here.
            crashParticlesController.SetColor(config.GlowColor.Default);
        }
    }
}
