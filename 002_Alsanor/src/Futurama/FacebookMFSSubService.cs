/*
 * Picks Facebook friends eligible for a request type and sends requests to them. GetUserList
 * combines friends already playing, capped at five when non-players are included, with friends not
 * playing. It keeps those whose request timer for the type has run out and caps the result at 50.
 * SendRequests wraps the type and extra parameters into request data, queues and flushes it
 * through FacebookRequestSubService, then saves persistent data.
 */
using System;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	public class FacebookMFSSubService : FacebookSubService
	{
		private const int AMOUNT_USER_PLAYING_GAME = 5;
		private const int AMOUNT_USERS_TOTAL = 50;
		private const int REQUEST_TIMER_ASK_FOR_LIVES = 21600;

		private readonly FacebookRequestSubService _requestService;

		public FacebookMFSSubService(FacebookService facebookService, FacebookRequestSubService requestService) : base(facebookService)
		{
			_requestService = requestService;
		}

		public override void Update(float currentTime) { }

		public List<FacebookUser> GetUserList(string requestType, int requestBlockDuration, bool includeUsersNotPlayingGame = true)
		{
			int timeNow = Alsanor.ThreadSafe.Time.EpochTime(); 
			List<FacebookUser> userList = new List<FacebookUser>();

			// Invites go only to friends not yet playing, so this part is skipped for them.
			if (requestType != "invite")
			{
				List<FacebookUser> usersPlayingAvailable = new List<FacebookUser>(_facebookService.usersPlayingGame);
				usersPlayingAvailable.Remove(_facebookService.myself);
				// A user is eligible when timer plus block duration is below now: timer 1000,
				// block 21600 and now 23000 give 22600 < 23000.
				usersPlayingAvailable = usersPlayingAvailable.FindAll(user => user.GetRequestTimer(requestType) + requestBlockDuration < timeNow && !user.isLocalPlayer);
				// With non-players included, players are limited to five so room stays for
				// non-players; eight eligible players yield five, and the rest of the 50 can be
				// non-players.
				int count = !includeUsersNotPlayingGame ? usersPlayingAvailable.Count: Math.Min(usersPlayingAvailable.Count, AMOUNT_USER_PLAYING_GAME);
				userList.InsertRange(0, usersPlayingAvailable.GetRange(0, count));
			}

			if (includeUsersNotPlayingGame || requestType == "invite") //Invited users are only the users that are not yet playing
			{
				userList.AddRange(_facebookService.friendsNotPlaying);
				// Filters the whole list again, players included, by the same rule.
				userList = userList.FindAll(user => user.GetRequestTimer(requestType) + requestBlockDuration < timeNow);
			}

			if (userList.Count >= AMOUNT_USERS_TOTAL)
				userList = userList.GetRange(0, AMOUNT_USERS_TOTAL);

			Log.Info("MFS : FOUND " + userList.Count + " AVAILABLE USER FOR REQUEST TYPE " + requestType);
			return userList;
		}

		public void SendRequests(string requestType, List<string> ids, string title, string message, Dictionary<string, object> parameter = null)
		{
			Log.Info("MFS : SENDING " + ids.Count + " REQUESTS FOR REQUEST TYPE " + requestType);

			IDictionary<string, object> requestData = new Dictionary<string, object>();
			requestData["type"] = requestType;
			// Copied after "type", so a "type" key in parameter replaces the request type.
			if (parameter != null)
				foreach (KeyValuePair<string, object> pair in parameter)
					requestData[pair.Key] = pair.Value;

			_requestService.EnqueueAppRequest(requestType, ids.ToArray(), title, message, requestData);
			_requestService.Flush();
			
			_facebookService.SavePersistentData();
		}
	}
}
