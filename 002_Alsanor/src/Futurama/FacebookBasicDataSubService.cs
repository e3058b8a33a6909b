/*
 * Keeps the shared FacebookService user lists current from the Graph API while a login is active.
 * Update sends a "/me" request at most once per interval. Its callback rebuilds usersPlayingGame
 * and the users cache, then chains a second request whose callback rebuilds friendsNotPlaying and
 * raises onBasicDataUpdate. A failure in either callback moves the next pull to ten minutes after
 * the last request instead of the full interval. Both callbacks reuse FacebookUser objects already
 * in the users dictionary, so fields set elsewhere survive a refresh.
 */
using Facebook.Unity;
using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
	public class FacebookBasicDataSubService : FacebookSubService
	{
		/// <summary>
		/// 36000 seconds is ten hours between full refreshes.
		/// </summary>
		const float PULL_BASIC_DATA_INTERVALL = 36000f; // in seconds
		/// <summary>
		/// Checked before each add while the local player already sits first in the list, so
		/// usersPlayingGame holds the local player plus at most 40 friends.
		/// </summary>
		const int FRIENDS_CAP = 40;

		bool _active = false;
		float _nextPullBasicData = 0f;

		public event Action onBasicDataUpdate = () => { };

		public FacebookBasicDataSubService(FacebookService facebookService) : base(facebookService)
		{
			// Zeroing the next pull time makes the first Update after login send the request at
			// once.
			_facebookService.onLogin += () => 
			{
				_active = true;
				_nextPullBasicData = 0f;
			};

			_facebookService.onLogout += () => 
			{
				_active = false;
			};
		}

		override public void Update(float currentTime)
		{
			if (_active && currentTime > _nextPullBasicData)
			{
				FB.API("/me?fields=id,first_name,devices,friends.fields(first_name,id,devices)", HttpMethod.GET, GetBasicDataCallback);
				// Scheduled when the request goes out rather than when it returns, so later
				// Updates wait the full interval even while the response is pending.
				_nextPullBasicData = currentTime + PULL_BASIC_DATA_INTERVALL;
			}
		}

		#region Basic Data

		void GetBasicDataCallback(IGraphResult result)
		{
			if (result.Error != null)
			{
				Log.Warning("Failed to retrieve basic Facebook data");
				// Undoes the interval added in Update and adds 600 seconds: a request sent at
				// t=100 set 36100, and this makes it 700, ten minutes after that request.
				_nextPullBasicData = _nextPullBasicData - PULL_BASIC_DATA_INTERVALL + (60f * 10f); //pull again after 10min
				return;
			}

			int usersPlayingGameLastTime = _facebookService.usersPlayingGame.Count;
			// Cleared before parsing, so a response without friends data leaves the list empty,
			// without even the local player.
			_facebookService.usersPlayingGame.Clear();

			IDictionary<string, object> dictionary = result.ResultDictionary;
			object dataObject;
			if (dictionary.TryGetValue("friends", out dataObject))
			{
				IDictionary<string, object> friendsDictionary = (IDictionary<string, object>)dataObject;
				object dataArray;
				if (friendsDictionary.TryGetValue("data", out dataArray))
				{
					IList<object> resultFriends = (IList<object>)dataArray;
					// Counts every returned entry, including ones later skipped for lacking an id
					// or first name.
					_facebookService.friendsPlayingAmount = resultFriends.Count;
					_facebookService.myself = new FacebookUser(FacebookService.GetUserId());
					_facebookService.myself.isPlayingGame = true;
					_facebookService.myself.isLocalPlayer = true;
					_facebookService.users[FacebookService.GetUserId()] = _facebookService.myself;

					object name;
					if (dictionary.TryGetValue("first_name", out name))
					{
						_facebookService.myself.name = (string)name;
					}
					else
						Log.Warning("FACEBOOK: FIRST NAME EMPTY");

					_facebookService.usersPlayingGame.Add(_facebookService.myself);

					for (int i = 0; i < resultFriends.Count; i++)
					{
						IDictionary<string, object> friendDictionary = (IDictionary<string, object>)resultFriends[i];
						object id = null;
						// Friends missing id or first_name are skipped; the name variable is
						// reused from the local player's lookup.
						if (friendDictionary.TryGetValue("id", out id) && friendDictionary.TryGetValue("first_name", out name))
						{
							string idString = (string)id; //Assume user is playing game
							FacebookUser user;
							if (!_facebookService.users.TryGetValue(idString, out user))
							{
								user = new FacebookUser(idString);
								_facebookService.users[idString] = user;
							}

							user.name = (string)name;
							user.isPlayingGame = true;

							// Comparing against myself keeps the local player from being added
							// twice if the response lists their id, because the users cache
							// returns the same object for that id.
							if (_facebookService.usersPlayingGame.Count <= FRIENDS_CAP && user != _facebookService.myself)
							{
								_facebookService.usersPlayingGame.Add(user);
							}
						}
					}

					Log.Info("FACEBOOK : FRIENDS PLAYING GAME = " + _facebookService.usersPlayingGame.Count + " (BEFORE: " + usersPlayingGameLastTime + ")");
				}
				else
					Log.Warning("FACEBOOK DATA EMPTY");
			}
			else
				Log.Warning("FACEBOOK: FRIENDS DATA EMPTY");

			//Continue with inviteable friends
			FB.API("/me/invitable_friends?fields=id,first_name,devices,picture&limit=100", HttpMethod.GET, GetInviteableFriendsCallback);
		}

		void GetInviteableFriendsCallback(IGraphResult result)
		{
			if (result.Error != null)
			{
				Log.Info("Failed to retrieve invitable friends Facebook data");
				// Same ten-minute retry as for the first request; the retry repeats both requests,
				// since only Update starts the chain.
				_nextPullBasicData = _nextPullBasicData - PULL_BASIC_DATA_INTERVALL + (60f * 10f); //pull again after 10min
				return;
			}

			_facebookService.friendsNotPlaying.Clear();
			Log.DebugFormat("result {0}", result.RawResult);


			JSONArray jsonData = JSON.Deserialize(result.RawResult).GetCollection("data", null);

			int lastInivteableFriendsAmount = _facebookService.invitableFriendsAmount;
			// Counted before the loop, so entries skipped for an empty id are included.
			_facebookService.invitableFriendsAmount = jsonData.Count;
			Log.Info("FACEBOOK : INVITABLE FRIENDS = " + _facebookService.invitableFriendsAmount + " (BEFORE: " + lastInivteableFriendsAmount + ")");

			foreach (JSONNode userNode in jsonData)
			{
				string idString = userNode.GetString("id", string.Empty);
				if (string.IsNullOrEmpty(idString))
				{
					continue;
				}

				FacebookUser user;
				if (!_facebookService.users.TryGetValue(idString, out user))
				{
					user = new FacebookUser(idString);
					_facebookService.users[idString] = user;
				}

				user.name = userNode.GetString("first_name");
				user.isPlayingGame = false;
				user.imageUrl = userNode.GetNode("picture").GetNode("data").GetString("url");
				Log.DebugFormat("id {0} //// url {1}",user.name, user.imageUrl );
				_facebookService.friendsNotPlaying.Add(user);
			}

			// Raised only after the second request succeeds, so listeners see both lists rebuilt.
			onBasicDataUpdate();
		}
		#endregion
	}
}
