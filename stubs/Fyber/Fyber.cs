// Stand-in for the Fyber SDK: rewarded video requests answered through FyberCallback; no ad is available unless a test offered one.
using System;

namespace FyberPlugin
{
	public enum AdFormat
	{
		OFFER_WALL,
		REWARDED_VIDEO
	}

	public enum AdStatus
	{
		OK
	}

	/// <summary>
	/// The SDK's answers, raised at once on the caller's thread.
	/// </summary>
	public static class FyberCallback
	{
		public static event Action<Ad> AdAvailable;
		public static event Action<AdFormat> AdNotAvailable;
		public static event Action<RequestError> RequestFail;
		public static event Action<Ad> AdStarted;
		public static event Action<AdResult> AdFinished;
		public static event Action<string> NativeError;
		public static event Action<VirtualCurrencyResponse> VirtualCurrencySuccess;
		public static event Action<VirtualCurrencyErrorResponse> VirtualCurrencyError;

		internal static void Raise<T>(Action<T> handlers, T value)
		{
			if (handlers != null)
			{
				handlers(value);
			}
		}

		internal static void OnAdAvailable(Ad ad)
		{
			Raise(AdAvailable, ad);
		}

		internal static void OnAdNotAvailable(AdFormat format)
		{
			Raise(AdNotAvailable, format);
		}

		internal static void OnAdStarted(Ad ad)
		{
			Raise(AdStarted, ad);
		}

		internal static void OnAdFinished(AdResult result)
		{
			Raise(AdFinished, result);
		}

		internal static void OnVirtualCurrencySuccess(VirtualCurrencyResponse response)
		{
			Raise(VirtualCurrencySuccess, response);
		}
	}

	public class RequestError
	{
		public string Description { get; }
	}

	public class AdResult
	{
		public AdFormat AdFormat { get; internal set; }

		public AdStatus Status { get; internal set; }

		public string Message { get; internal set; }
	}

	public class VirtualCurrencyResponse
	{
		public string CurrencyId { get; internal set; }

		public string CurrencyName { get; internal set; }

		public double DeltaOfCoins { get; internal set; }
	}

	public class VirtualCurrencyErrorResponse
	{
		public string Type { get; }

		public string Code { get; }

		public string Message { get; }
	}

	/// <summary>
	/// A rewarded video ready to play. Here it plays to its end at once: started, finished (CLOSE_FINISHED), and
	/// the reward reported if it has one (its request asked for currency).
	/// </summary>
	public class Ad
	{
		readonly VirtualCurrencyResponse _reward;

		internal Ad(VirtualCurrencyResponse reward)
		{
			_reward = reward;
		}

		public AdFormat AdFormat
		{
			get { return AdFormat.REWARDED_VIDEO; }
		}

		public void Start()
		{
			FyberCallback.OnAdStarted(this);
			FyberCallback.OnAdFinished(new AdResult { AdFormat = AdFormat.REWARDED_VIDEO, Status = AdStatus.OK, Message = "CLOSE_FINISHED" });
			if (_reward != null)
			{
				FyberCallback.OnVirtualCurrencySuccess(_reward);
			}
		}
	}

	public class VirtualCurrencyRequester
	{
		public static VirtualCurrencyRequester Create()
		{
			return new VirtualCurrencyRequester();
		}

		public VirtualCurrencyRequester NotifyUserOnReward(bool shouldNotifyUserOnReward)
		{
			return this;
		}
	}

	public class RewardedVideoRequester
	{
		static VirtualCurrencyResponse _offeredReward;
		VirtualCurrencyRequester _currencyRequester;

		/// <summary>
		/// For tests only: makes the next request find one ad, which pays that reward when played.
		/// </summary>
		public static void OfferTestAd(string currencyId, string currencyName, double deltaOfCoins)
		{
			_offeredReward = new VirtualCurrencyResponse { CurrencyId = currencyId, CurrencyName = currencyName, DeltaOfCoins = deltaOfCoins };
		}

		public static RewardedVideoRequester Create()
		{
			return new RewardedVideoRequester();
		}

		/// <summary>
		/// Whether the SDK shows its own message when the video ends: it shows none here.
		/// </summary>
		public RewardedVideoRequester NotifyUserOnCompletion(bool shouldNotifyUserOnCompletion)
		{
			return this;
		}

		public RewardedVideoRequester WithVirtualCurrencyRequester(VirtualCurrencyRequester virtualCurrencyRequester)
		{
			_currencyRequester = virtualCurrencyRequester;
			return this;
		}

		/// <summary>
		/// Answers AdAvailable with the ad a test offered (once), otherwise AdNotAvailable.
		/// </summary>
		public void Request()
		{
			VirtualCurrencyResponse reward = _offeredReward;
			_offeredReward = null;
			if (reward == null)
			{
				FyberCallback.OnAdNotAvailable(AdFormat.REWARDED_VIDEO);
				return;
			}
			FyberCallback.OnAdAvailable(new Ad(_currencyRequester != null ? reward : null));
		}
	}

	/// <summary>
	/// The SDK's settings after start: they hold the user id; the notify flags change nothing, as no message is
	/// shown here.
	/// </summary>
	public class Settings
	{
		internal string userId;

		public void NotifyUserOnReward(bool shouldNotifyUserOnReward)
		{
		}

		public void NotifyUserOnCompletion(bool shouldNotifyUserOnCompletion)
		{
		}

		public void UpdateUserId(string userId)
		{
			this.userId = userId;
		}
	}

	/// <summary>
	/// Builds the SDK start; Start gives the settings.
	/// </summary>
	public class Fyber
	{
		string _userId;

		public static Fyber With(string appId)
		{
			return new Fyber();
		}

		public Fyber WithSecurityToken(string securityToken)
		{
			return this;
		}

		public Fyber WithUserId(string userId)
		{
			_userId = userId;
			return this;
		}

		public Settings Start()
		{
			return new Settings { userId = _userId };
		}
	}

	/// <summary>
	/// Android-only plug-in hooks: there is no Android plug-in here.
	/// </summary>
	public static class FyberAdColonyFix
	{
		public static void AndroidInitializePlugin()
		{
		}

		public static void AndroidPause()
		{
		}

		public static void AndroidResume()
		{
		}
	}

	public static class FyberLogger
	{
		static bool _logging;

		public static void EnableLogging(bool shouldLog)
		{
			_logging = shouldLog;
		}
	}
}
