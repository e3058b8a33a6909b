/*
 * Orientation service contract: one event before and one after a change, each carrying a
 * ScreenOrientation, plus the current orientation.
 */
using System;
using UnityEngine;

namespace Alsanor.Futurama
{
    public interface IScreenOrientationService
    {
        event Action<ScreenOrientation> prepareOrientationChange;
        event Action<ScreenOrientation> orientationHasChanged;

        ScreenOrientation currentOrientation { get; }
    }
}
