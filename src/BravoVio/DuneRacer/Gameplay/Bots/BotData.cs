/*
 * A serializable holder for a color, a flag sprite and a name.
 */
using System;
using UnityEngine;

namespace BravoVio.DuneRacer.Gameplay.Bots
{
    [Serializable]
    public class BotData
    {
        public Color Color;
        public Sprite Flag;
        public string Name;
    }
}
