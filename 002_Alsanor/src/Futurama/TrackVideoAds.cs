/*
 * Tracks a video ad event. The injected ad data gets a fixed origin, reward type and provider, and
 * is then sent wrapped in an Ad tracking call.
 */
using strange.extensions.command.api;
using strange.extensions.command.impl;
using Alsanor.Futurama;
using Alsanor.Futurama.Scripts.Logic.Commands;

namespace Alsanor.Futurama
{
    public class TrackVideoAds : TrackBase
    {
        [Inject]
        public TrackingCall.AdData videoAdsTrackingData { get; set; }

        public override void Execute()
        {
            // These three fields are written onto the injected object itself, replacing whatever
            // the dispatcher set.
            videoAdsTrackingData.origin = "lives";
            videoAdsTrackingData.rewardType = RewardId.Lives;
            videoAdsTrackingData.provider = "fyber";
            var call = new TrackingCall
            {
                id = TrackingCallId.Ad,
                adData = videoAdsTrackingData
            };
            trackingService.Track(call);
        }
    }
}
