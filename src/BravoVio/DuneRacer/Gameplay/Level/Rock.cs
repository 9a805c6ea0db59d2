/*
 * Declares a component with no members, so attaching it adds no behaviour.
 */
using UnityEngine;

namespace BravoVio.DuneRacer.Gameplay.Level
{
    public class Rock : MonoBehaviour
    {
    }
}
