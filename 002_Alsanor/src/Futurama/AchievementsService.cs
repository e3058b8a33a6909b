/*
 * Records achievement unlocks in a locally persisted store and reports them to the Unity social
 * platform when the player is logged in. Unlock first saves an id as pending (false), then, if
 * logged in, reports 100% progress and stores the callback's success flag. When the
 * SocialIdentityService on the same GameObject signals a login-state change while logged in, a
 * coroutine replays each pending id with a pause between reports. The data is loaded in Awake and
 * accessed under a shared lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Alsanor.Utils;

namespace Alsanor.Futurama {
	public class AchievementsService : MonoBehaviour, IAchievementsService {
		const string PERSISTENT_DATA_FILENAME = "achievementsPersistentData";
		const float DELAY_BETWEEN_UNLOCKS = 5f;
		readonly object _persistentDataLock = new object();
		/// <summary>
		/// Reads -1 before data is loaded. The setter adds rather than assigns: with 3 stored,
		/// assigning 2 leaves 5.
		/// </summary>
		public int amountAdSpins {
			get {
				if (_persistentData == null) {
					return -1;
				}

				return _persistentData.data.amountAdSpins;
			}
			set {
				if (_persistentData != null) {
					_persistentData.data.amountAdSpins += value;
				}
			}
		}
		PersistentData<Data> _persistentData;
		SocialIdentityService _socialIdenityService;

		void Awake () {
			InitPersistentData ();
		}

		void InitPersistentData () {
			ThreadSafe.Unity3D.Init();
			var persistentFile = Path.Combine (StoragePaths.SecureStoragePath, PERSISTENT_DATA_FILENAME);
			lock (_persistentDataLock) {
				_persistentData = new PersistentData<Data> (persistentFile);
				_persistentData.Load ();
			}
		}

		void OnEnable () {
			InitSocialIdService ();
		}

		void InitSocialIdService () {
			_socialIdenityService = GetComponent<SocialIdentityService> ();
			if (_socialIdenityService != null) {
				_socialIdenityService.loginStatusChanged += OnSocialIDLoginStatusChanged;
			}
		}

		public void Unlock (string id) {
			// Only ids already confirmed true are skipped; absent or false ids are reported again.
			if (!_persistentData.data.unlockedAchievements.ContainsKey (id) || !_persistentData.data.unlockedAchievements [id]) {
				Log.InfoFormat("ACHIEVEMENTS SERVICE : ADDING ACHIEVEMENT {0}", id);
				lock (_persistentDataLock) {
					// Saving false before reporting keeps a failed or offline report pending, so a
					// later login replays it.
					_persistentData.data.unlockedAchievements [id] = false;
					_persistentData.Write ();
				}

				IfLoggedIn (() => {
					Action<bool> callback = (success) => {
						Log.InfoFormat ("ACHIEVEMENTS SERVICE : ACHIEVEMENT {0} UNLOCK {1}", id, success ? "SUCCESS" : "FAILED");
						lock (_persistentDataLock) {
							_persistentData.data.unlockedAchievements [id] = success;
							_persistentData.Write ();
						}
					};
					UnityEngine.Social.ReportProgress (id, 100, callback);
				});
			}
		}

		void IfLoggedIn (Action callback) {
			if (_socialIdenityService != null && _socialIdenityService.loginState == SocialIdentityService.LoginState.LoggedIn) {
				callback ();
			}
		}

		void OnSocialIDLoginStatusChanged (SocialIdentityService.LoginState loginState) {
			IfLoggedIn (() => {
				StartCoroutine ("UnlockAllPreviousAchievements");
			});
		}

		IEnumerator UnlockAllPreviousAchievements () {
			Log.InfoFormat ("ACHIEVEMENTS SERVICE : UNLOCKING ALL PREVIOUS ACHIEVEMENTS");
			Dictionary<string, bool> achievements;
			lock (_persistentDataLock) {
				// Unlock rewrites entries while this loop runs, so the loop iterates a copy rather
				// than the live dictionary.
				achievements = new Dictionary<string, bool> (_persistentData.data.unlockedAchievements);
			}
			foreach (var achievement in achievements) {
				if (!achievement.Value) {
					Unlock (achievement.Key);
					yield return new WaitForSeconds (DELAY_BETWEEN_UNLOCKS);
				}
			}
		}

		void OnDisable () {
			// The second check uses Unity's bool conversion to skip a component that has been
			// destroyed.
			if (_socialIdenityService != null && _socialIdenityService) {
				_socialIdenityService.loginStatusChanged -= OnSocialIDLoginStatusChanged;
			}
		}

		class Data {
			public Dictionary<string, bool> unlockedAchievements { get; set; }
			public int amountAdSpins { get; set; }

			public Data () {
				unlockedAchievements = new Dictionary<string, bool> ();
			}
		}
	}
}
