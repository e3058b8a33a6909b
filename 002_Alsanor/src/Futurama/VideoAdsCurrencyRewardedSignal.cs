/*
 * Strange signal carrying a HandleVideoAdsReward.Reward to its listeners.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class VideoAdsCurrencyRewardedSignal:Signal<HandleVideoAdsReward.Reward>
    {
    }
}
