/*
 * Keeps the background container matched to the screen orientation: WireUp applies the current
 * orientation, and later changes arrive through OnOrientationChanged.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
    public class BackgroundContainerMediator : ManagedMediator<IBackgroundContainerView>
    {
        protected override void WireUp()
        {
            base.WireUp();

            view.SetOrientation(orientationService.currentOrientation);
        }

        protected override void OnOrientationChanged(ScreenOrientation newOrientation)
        {
            view.SetOrientation(newOrientation);
        }
    }
}
