/*
 * Polls friend scores every five minutes once basic Facebook data has arrived, and stops on
 * logout. Update sends the ids in usersPlayingGame to FriendScoresService. The callback matches
 * each returned entry to a cached FacebookUser by Facebook id, migrates and applies its data, and
 * raises onFriendScoresUpdate only when some user's highest world or level index changed.
 */
using System;
using System.Collections.Generic;
using Alsanor.Services.KeyValueStore;

namespace Alsanor.Futurama
{
	public class FacebookFriendScoresSubService : FacebookSubService
	{
		const float PULL_FRIEND_SCORES_INTERVALL = 5f*60f; // in seconds

		readonly FriendScoresService _friendScoresService;
		readonly UserDataService _userDataService;

		float _nextPullFriendScores = 0f;
		bool _active = false;

		public event Action onFriendScoresUpdate = () => { };

		public FacebookFriendScoresSubService(FacebookService facebookService, FacebookBasicDataSubService facebookBasicDataService, FriendScoresService friendScoresService, UserDataService userDataService) : base(facebookService)
		{
			_friendScoresService = friendScoresService;
			_userDataService = userDataService;

			// Activation follows basic data rather than login, so scores are requested only after
			// usersPlayingGame has been rebuilt; the zero makes the next Update request at once.
			facebookBasicDataService.onBasicDataUpdate += () => 
			{
				_active = true;
				_nextPullFriendScores = 0f;
			};

			_facebookService.onLogout += () => 
			{
				_active = false;
			};
		}

		override public void Update(float time)
		{
			if (_active && time > _nextPullFriendScores)
			{
				// An empty list skips the request but still schedules the next check five minutes
				// on.
				if (_facebookService.usersPlayingGame.Count > 0)
				{
					Log.Info("FACEBOOK : REQUESTING FRIENDS SCORES");
					_friendScoresService.GetScores(GetIdsOfFriendsPlayingGame(), OnGetFriendsScoresComplete);
				}
				_nextPullFriendScores = time + PULL_FRIEND_SCORES_INTERVALL;
			}
		}

		/// <summary>
		/// The list includes the local player, since the basic-data callback puts them first in
		/// usersPlayingGame.
		/// </summary>
		List<string> GetIdsOfFriendsPlayingGame()
		{
			List<string> ids = new List<string>();

			for (int i = 0, count = _facebookService.usersPlayingGame.Count; i<count; i++)
			{
				FacebookUser user = _facebookService.usersPlayingGame[i];
				ids.Add(user.facebookId);
			}

			return ids;
		}

		void OnGetFriendsScoresComplete(List<SbsKeyValueStoreFbData> friendScoresData)
		{
			if (friendScoresData == null)
			{
				Log.Info("FACEBOOK : No new scores from friends");
				return;
			}

			bool friendScoresUpdated = false;
			Log.Info("FACEBOOK : Received scores for " + friendScoresData.Count + " friends");
			for (int i=0; i<friendScoresData.Count; i++)
			{
				SbsKeyValueStoreFbData friendData = friendScoresData[i];
				FacebookUser user;
				// Entries whose id is not in the users cache are ignored.
				if (_facebookService.users.TryGetValue(friendData.fb_id, out user))
				{
					int lastHightestWorldIndex = user.highestWorldIndex;
					int lastHightestLevelIndex = user.highestLevelIndex;
					// Caught per entry, so one malformed entry does not stop the others from being
					// applied.
					try
					{
						SbsKeyValueStoreData data = friendData.data;
						_userDataService.Migrate(data);
						user.UpdateNetwork(data.Dictionary);
						// Only changes to the two progress indices count; other updated fields do
						// not raise the event.
						if (user.highestLevelIndex != lastHightestLevelIndex || user.highestWorldIndex != lastHightestWorldIndex)
							friendScoresUpdated = true;
					}
					catch (Exception exception)
					{
						if (friendData.data != null)
							Log.Info("FACEBOOK : FRIENDS SCORE DATA = " + friendData.data.Data);
						
						Log.Warning("FACEBOOK : FAILED TO PARSE FRIENDS SCORE DATA " + exception, string.Empty);
					}
				}
			}

			if (friendScoresUpdated)
				onFriendScoresUpdate();
		}
	}
}
