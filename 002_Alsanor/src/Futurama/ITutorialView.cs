/*
 * View contract that animates a helping hand along a list of Vector2F waypoints, or hides it.
 */
using System.Collections.Generic;
using Alsanor.Strange.Mediators;
using Alsanor.Utils.Math;

namespace Alsanor.Futurama
{
    public interface ITutorialView : IMediatableView
    {
        void AnimateHelpingHand(IList<Vector2F> waypoints);
        void HideHelpingHand();
    }
}
