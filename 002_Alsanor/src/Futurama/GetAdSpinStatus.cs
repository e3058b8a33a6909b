/*
 * Reports whether an ad-funded spin can be offered, folding the video-ad service state and the
 * user's next-spin time into one of three statuses written to the injected return value.
 */
using strange.extensions.command.impl;
using Alsanor.ThreadSafe;


namespace Alsanor.Futurama
{
	public class GetAdSpinStatus : Command
	{
		public enum Status { AdsAvailable, Timer, AdsUnavailable }

		[Inject] public IVideoAdsService videoAdsService { get; set; }
		[Inject] public ISettings settingsConfig { get; set; }
		[Inject] public IUser user { get; set; }
		[Inject] public ReturnValue<Status> returnValue { get; set; }

		public override void Execute()
		{
			returnValue.value = Status.AdsAvailable;

			VideoAdsService.State state = videoAdsService.GetState();

			if (state == VideoAdsService.State.Error)
			{
				returnValue.value = Status.AdsUnavailable;
				return;
			}

			bool timerIsRunning = GetSecondsUntilNextSpin() > 0;
			bool offersUnavailable = state == VideoAdsService.State.OffersUnavailable;
			bool refreshingOffers = state == VideoAdsService.State.RefreshingOffers;
			// Ad availability outranks the timer: unavailable or refreshing offers give
			// AdsUnavailable, and a running timer yields Timer only when neither holds. Example:
			// with nextAdSpinAt 30 seconds ahead, 30 > 0 gives Timer.
			Status status = offersUnavailable || refreshingOffers ? Status.AdsUnavailable : (timerIsRunning ? Status.Timer : Status.AdsAvailable);
			returnValue.value = status;
		}

		int GetSecondsUntilNextSpin()
		{
			int now = Time.EpochTime();
			// Both values are epoch seconds; a result of zero or less means the spin wait is over.
			int nextSpinInSeonds = user.nextAdSpinAt - now;
			return nextSpinInSeonds;
		}
	}
}
