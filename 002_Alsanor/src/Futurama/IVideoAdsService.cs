/*
 * Contract for a video ad service: Init takes a device blacklist, Refresh can be asked to notify
 * on reward, ShowAd takes an optional reward callback, and GetState reports state.
 */
using System;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	public interface IVideoAdsService 
    {
        ISbsCoreService sbsCoreService { get; set; }

        VideoAdsStatusUpdatedSignal videoAdsStatusUpdatedSignal { set; }
    
        void Init(List<string> deviceBlacklist);

        void Refresh(bool shouldNotifyUserOnReward = false);

        void ShowAd(Action<string, int> onReward = null);

        VideoAdsService.State GetState();
    }
}
