using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Alsanor.Utils;
using Alsanor.Tracking.Constants;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Sends the game's tracking calls to the collector and keeps the player's totals (rounds, wins,
	/// streaks, money spent, boosts used, social ids) in a file, for the calls and for player
	/// insights.
	/// </summary>
	public class TrackingService : MonoBehaviour, ITrackingService
	{
		private const string PERSISTENT_DATA_FILENAME = "trackingPersistentData";

		private PersistentData<TrackingServiceData> _persistentData;

		public GatherAppTrackingDataSignal gatherAppTrackingData { private get; set; }

		public bool playerIsPayer { get { return data.totalAmountSpent > 0f; } }

		public float amountDollarsSpent { get { return data.totalAmountSpent; } }

		public int totalRoundsPlayed { get { return data.roundsPlayed; } }

		public string FBId { get { return data.fbId; } }

		public DateTime lastPurchaseDate { get { return data.lastPuchaseTime; } }

		public int levelAtSessionStart { get; private set; }

		public Dictionary<BoostType, int> boostUsage { get { return data.totalBoostUsage; } }

		public string socialId
		{
			get { return data.socialId; }
			set
			{
				data.socialId = value;
				_persistentData.Write();
			}
		}

		private TrackingServiceData data { get { return _persistentData.data; } }

		void Awake()
		{
			Alsanor.ThreadSafe.Unity3D.Init();
			_persistentData = new PersistentData<TrackingServiceData>(Path.Combine(StoragePaths.SecureStoragePath, PERSISTENT_DATA_FILENAME));
			_persistentData.Load();
			levelAtSessionStart = data.lastLevelPlayed;
		}

		/// <summary>
		/// Counts the call into the player's totals, then sends it.
		/// </summary>
		public void Track(TrackingCall call)
		{
			UpdateTotals(call);
			Send(call, call.id == TrackingCallId.PaymentFunnel ? GetPaymentTrackingData() : null);
		}

		public void TrackEvent(string eventType, Dictionary<string, object> dict = null)
		{
			var parameters = dict != null ? new Dictionary<string, object>(dict) : new Dictionary<string, object>();
			parameters["type"] = eventType;
			Post(CallId.EVENT, parameters);
		}

		public void TrackFacebookRequestsResponse(string type, string senderFbId, string requestId)
		{
			Send(NewCall(TrackingCallId.RequestResponded), new Dictionary<string, object> { { "type", type }, { "sender", senderFbId }, { "request_id", requestId } });
		}

		public void TrackFacebookRequestsSend(string type, string to, string requestId, int count)
		{
			Send(NewCall(TrackingCallId.RequestSend), new Dictionary<string, object> { { "type", type }, { "to", to }, { "request_id", requestId }, { "count", count } });
		}

		/// <summary>
		/// type is "login" or "logout"; a login takes the player's Facebook id from the Facebook
		/// service beside this one, a logout forgets it.
		/// </summary>
		public void TrackFacebookGeneral(string type)
		{
			var facebookService = GetComponent<FacebookService>();
			data.fbId = type == "login" && facebookService != null ? facebookService.userId : string.Empty;
			_persistentData.Write();
			Send(NewCall(TrackingCallId.Facebook), new Dictionary<string, object> { { "type", type } });
		}

		public void TrackAd(TrackingCall.AdData adData)
		{
			var call = NewCall(TrackingCallId.Ad);
			call.adData = adData;
			Send(call, null);
		}

		public void TrackSocialLogin(TrackingCall.SocialLoginData loginData)
		{
			var call = NewCall(TrackingCallId.AppLogins);
			call.socialLoginData = loginData;
			Send(call, null);
		}

		/// <summary>
		/// The call is sent as a payment funnel step, with the payment data given.
		/// </summary>
		public void TrackPaymentFunnel(Dictionary<string, object> paymentTrackingData, TrackingCall call)
		{
			call.id = TrackingCallId.PaymentFunnel;
			Send(call, paymentTrackingData);
		}

		/// <summary>
		/// The player's totals that go with a purchase.
		/// </summary>
		public Dictionary<string, object> GetPaymentTrackingData()
		{
			return AddPlayerData(new Dictionary<string, object>());
		}

		/// <summary>
		/// Adds a validated purchase of the given price in US dollars.
		/// </summary>
		public void AddPayment(float priceUSDollars)
		{
			data.totalAmountSpent += priceUSDollars;
			data.lastPuchaseTime = DateTime.UtcNow;
			_persistentData.Write();
		}

		private TrackingCall NewCall(TrackingCallId id)
		{
			var call = new TrackingCall { id = id };
			if (gatherAppTrackingData != null)
			{
				gatherAppTrackingData.Dispatch(call.appTracking);
			}
			return call;
		}

		private void UpdateTotals(TrackingCall call)
		{
			if (call.id == TrackingCallId.Funnel)
			{
				data.lastFunnelStep = call.funnelId;
			}
			else if (call.id == TrackingCallId.StartOfRound)
			{
				data.roundsPlayed++;
				data.roundId = Guid.NewGuid().ToString("N");
				data.lastLevelPlayed = call.currentLevel;
				data.lastWorldLevelPlayed = call.currentWorldLevel;
				data.lastLevelPlayedName = call.currentLevelName;
				GetLevelData(call.currentLevelName).roundsPlayed++;
			}
			else if (call.id == TrackingCallId.EndOfRound)
			{
				var levelData = GetLevelData(call.currentLevelName);
				if (call.result == LastRoundStatistics.Result.Won)
				{
					data.roundsWon++;
					data.winStreak++;
					data.failStreak = 0;
					levelData.roundsWon++;
				}
				else
				{
					data.roundsLost++;
					data.winStreak = 0;
					data.failStreak++;
					// Defeats and early quits are counted only until the level is first won.
					if (levelData.roundsWon == 0)
					{
						if (call.result == LastRoundStatistics.Result.Quit)
						{
							levelData.earlyQuitsUntilWin++;
						}
						else
						{
							levelData.defeatsUntilWin++;
						}
					}
				}
				foreach (var boost in call.boostsUsed)
				{
					int used;
					data.totalBoostUsage.TryGetValue(boost.Key, out used);
					data.totalBoostUsage[boost.Key] = used + boost.Value;
				}
			}
			else
			{
				return;
			}
			_persistentData.Write();
		}

		private TrackingServiceData.LevelData GetLevelData(string levelName)
		{
			TrackingServiceData.LevelData levelData;
			if (!data.levelData.TryGetValue(levelName, out levelData))
			{
				levelData = data.levelData[levelName] = new TrackingServiceData.LevelData();
			}
			return levelData;
		}

		private Dictionary<string, object> AddPlayerData(Dictionary<string, object> parameters)
		{
			parameters["age"] = data.age;
			parameters["round_id"] = data.roundId;
			parameters["rounds_played"] = data.roundsPlayed;
			parameters["rounds_won"] = data.roundsWon;
			parameters["fail_streak"] = data.failStreak;
			parameters["win_streak"] = data.winStreak;
			parameters["last_level"] = data.lastLevelPlayed;
			parameters["total_spent"] = data.totalAmountSpent;
			parameters["fb_id"] = data.fbId;
			parameters["social_id"] = data.socialId;
			return parameters;
		}

		/// <summary>
		/// Sends the call under the collector's id for it, with the extra parameters.
		/// </summary>
		private void Send(TrackingCall call, Dictionary<string, object> extra)
		{
			var parameters = extra != null ? new Dictionary<string, object>(extra) : new Dictionary<string, object>();
			parameters["id"] = call.id.ToString();
			parameters["data"] = call;
			Post(GetCallId(call.id), parameters);
		}

		/// <summary>
		/// Adds the player's totals and posts; a call the collector does not take is logged and
		/// dropped.
		/// </summary>
		private void Post(string callId, Dictionary<string, object> parameters)
		{
			StartCoroutine(Post(callId, Alsanor.Tracking.Tracking.Send(callId, AddPlayerData(parameters))));
		}

		private IEnumerator Post(string callId, WWW post)
		{
			yield return post;
			if (post.error != null)
			{
				Log.Warning("TRACKING : CALL " + callId + " NOT TAKEN BY THE COLLECTOR: " + post.error);
			}
		}

		private static string GetCallId(TrackingCallId id)
		{
			switch (id)
			{
				case TrackingCallId.AppInstalls:
					return CallId.APP_INSTALL;
				case TrackingCallId.AppLogins:
					return CallId.SESSION_START;
				case TrackingCallId.SessionEnd:
					return CallId.SESSION_END;
				case TrackingCallId.StartOfRound:
					return CallId.ROUND_START;
				case TrackingCallId.EndOfRound:
					return CallId.ROUND_END;
				case TrackingCallId.Funnel:
					return CallId.FUNNEL_STEP;
				case TrackingCallId.HardCurrencyTransaction:
					return CallId.HARD_CURRENCY_TRANSACTION;
				default:
					return CallId.EVENT;
			}
		}
	}
}
