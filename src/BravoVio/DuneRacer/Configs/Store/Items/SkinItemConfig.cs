/*
 * Data for one skin: sprites, color pairs for skin, body and glow, a bot name and whether it
 * rotates.
 */
using BravoVio.DuneRacer.Configs.Player;
using UnityEngine;

namespace BravoVio.DuneRacer.Configs.Store.Items
{
    [CreateAssetMenu(menuName = "Dorrania/Config/Store/Items/SkinItemConfig")]
    public class SkinItemConfig : StoreItemConfig
    {
        public Sprite SkinSprite;
        public Sprite DecoratorSprite;

        public ColorConfig SkinColor;
        public ColorConfig BodyColor;
        public ColorConfig GlowColor;

        public string BotName;
        public bool IsRotating;
    }
}
