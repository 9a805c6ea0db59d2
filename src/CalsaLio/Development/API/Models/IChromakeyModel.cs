/*
 * Contract for a chromakey on/off flag and its Color, both settable.
 */
using UnityEngine;

namespace CalsaLio.Development.API.Models
{
    public interface IChromakeyModel
    {
        bool IsEnabled { get; set; }

        Color Color { get; set; }
    }
}
