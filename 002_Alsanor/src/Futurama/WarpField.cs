/*
 * Holds a settable shouldWarp flag and a constant ANIMATION_DURATION of 0.5.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
    public class WarpField : IWarpField
    {
        public const float ANIMATION_DURATION = 0.5f;

        public WarpField()
        {
        }

        public bool shouldWarp { get; set; }
    }
}
