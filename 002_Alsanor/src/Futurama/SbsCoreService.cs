/*
 * Keeps trying to authenticate with the SBS backend until it succeeds. `Update` starts an attempt
 * at most every 10 seconds while the state is not `Authenticated`. `Authenticate` makes the
 * asynchronous call, and on success passes the user and device ids to error analytics and
 * tracking, then invokes `onAuthentificationSuccess`. `Reset` clears the request cache and starts
 * a fresh attempt.
 */
using System;
using Promises;
using UnityEngine;
using Alsanor.Lambda.Control.Monad;
using Alsanor.Services;
using Alsanor.Services.Authentication;
using Alsanor.Services.ErrorAnalytics;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	public class SbsCoreService : MonoBehaviour, ISbsCoreService
	{
		private const float AUTHENTICAT_RETRY_INTERVALL = 10f;

		private const float SYNC_USER_TIMEOUT = 30f;

		/// <summary>
		/// Starting at the float maximum keeps `Update` from trying before `Start` moves this into
		/// the past.
		/// </summary>
		private float _nextAuthenticate = 3.40282347E+38f;

		public AuthState state
		{
			get;
			private set;
		}

		public SyncUserSignal syncUser
		{
			private get;
			set;
		}

		public Action onAuthentificationSuccess
		{
			get;
			set;
		}

		private void Awake()
		{
			this.state = AuthState.NotAuthenticated;
		}

		private void Start()
		{
			if (LoadingHandler.safeMode)
			{
				Alsanor.Services.SBS.Networking.RequestCache.Clear();
			}
			// Setting this one second in the past makes the first `Update` after `Start` attempt
			// straight away.
			this._nextAuthenticate = Time.time - 1f;
		}

		private void Update()
		{
			float time = Time.time;
			// The retry window moves on even while a request is in flight. For example, an attempt
			// at t=5 sets the next check to 15; if the request is still `Authenticating` at 15, no
			// call is made and the window moves to 25.
			if (this.state != AuthState.Authenticated && time > this._nextAuthenticate)
			{
				if (this.state != AuthState.Authenticating)
				{
					this.Authenticate();
				}
				this._nextAuthenticate = time + AUTHENTICAT_RETRY_INTERVALL;
			}
		}

		private void Authenticate()
		{
			Log.Info("SBS : AUTHENTICATING ... [APP ID = " + ServiceConstant.sbsGameId + "]");
			// `Reset` sets `NotAuthenticated` before calling, so its call always passes this
			// guard.
			if (this.state == AuthState.Authenticated || this.state == AuthState.Authenticating)
			{
				return;
			}
			this.state = AuthState.Authenticating;
			Alsanor.Services.SBS.Authentication.AuthenticateAsync(30).QueueOnMainThread(delegate(bool authenticated)
			{
				UserContext userContext = Alsanor.Services.SBS.Authentication.GetUserContext();
				this.state = ((!authenticated) ? AuthState.NotAuthenticated : AuthState.Authenticated);
				if (authenticated)
				{
					ErrorAnalytics.UpdateSbsInfo(userContext.device_id, userContext.user_id);
					Alsanor.Tracking.Tracking.sbsUserId = userContext.user_id;
					Log.Info(string.Concat(new string[]
					{
						"SBS : AUTHENTICATION SUCCESSFUL [USER_ID = ",
						userContext.user_id,
						", DEVICE_ID = ",
						userContext.device_id,
						"]"
					}));
					if (LoadingHandler.safeMode)
					{
						Log.Warning("SBS : SAFE MODE -> LOGGING USER ID", string.Empty);
					}
					if (this.onAuthentificationSuccess != null)
					{
						this.onAuthentificationSuccess();
					}
				}
				else
				{
					Log.Info("SBS : AUTHENTICATION FAILED");
				}
			}, delegate(Exception error)
			{
				this.state = AuthState.NotAuthenticated;
				Log.Info("SBS : AUTHENTICATION ERROR " + error.Message);
			}, null);
		}

		/// <summary>
		/// Clears cached requests, drops the current auth state and authenticates again straight
		/// away, without waiting for the retry interval.
		/// </summary>
		public void Reset()
		{
			Alsanor.Services.SBS.Networking.RequestCache.Clear();
			this.state = AuthState.NotAuthenticated;
			this.Authenticate();
		}
	}
}
