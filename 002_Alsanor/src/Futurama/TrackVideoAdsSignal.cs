/*
 * Strange signal carrying the TrackingCall.AdData to be tracked.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class TrackVideoAdsSignal:Signal<TrackingCall.AdData>
    {
    }

}
