/*
 * Builds the level's highscore list for the view. It collects friends with scores for the current
 * world and level, adds the local player if missing, passes the list through the fake-friends
 * signal, sorts it by score, numbers the entries and hands them to the view. The list is rebuilt
 * from scratch on registration, on friend-score and image updates, on app UI updates, and after a
 * life request is sent.
 */
using System.Collections.Generic;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama {
	public class HighscoreMediator : Mediator<IHighscoreView> {
		[Inject]
		public IFacebookService facebookService { get; set; }
		[Inject]
		public ILevelDataProvider levelDataProvider { get; set; }
		[Inject]
		public IUser user { get; set; }
		[Inject]
		public ILocalizationService localizationService { get; set; }
		[Inject]
		public UpdateAppUISignal updateAppUI { get; set; }
		[Inject]
		public IAudioService audioService { get; set; }
		[Inject]
		public ManagedViewEventSignal managedViewEvent { get; set; }
		[Inject]
		public ISettings settings { get; set; }
		[Inject]
		public GetFakeFriendsScoresSignal getFakeFriendsScores { get; set; }

		/// <summary>
		/// UpdateView runs right after subscribing, so the view is filled before any update event
		/// arrives; OnRemove undoes each subscription.
		/// </summary>
		public override void OnRegister ()
		{
			view.onItemClicked += OnItemClicked;
			facebookService.friendScoresService.onFriendScoresUpdate += UpdateView;
			facebookService.imageService.onImageUpdate += UpdateView;
			updateAppUI.AddListener(UpdateView);

			UpdateView();

			base.OnRegister ();
		}
		
		public override void OnRemove ()
		{
			view.onItemClicked -= OnItemClicked;
			facebookService.friendScoresService.onFriendScoresUpdate -= UpdateView;
			facebookService.imageService.onImageUpdate -= UpdateView;
			updateAppUI.RemoveListener(UpdateView);

			base.OnRemove ();
		}
		
		public void UpdateView() {
			int now = Alsanor.ThreadSafe.Time.EpochTime();
			view.thousandsSeparator = localizationService.GetText("thousands_separator");

			int worldId = levelDataProvider.currentWorldIndex;
			int levelId = levelDataProvider.currentLevelIndex;

			var itemData = new List<HighscoreItemData>();
			HighscoreItemData userData = null;

			
			List<FacebookUser> usersWithScores = facebookService.GetUsersWithScoresForLevel(worldId, levelId);
			if (usersWithScores.Count > 0) {
				for (int i = 0; i < usersWithScores.Count; i++) {
					// This local shadows the injected user property inside the loop, which is why
					// the local player's score and hardMode are read through this.user.
					IFacebookUser user;
					HighscoreItemData data;

					user = usersWithScores[i];

					var friendData = new HighscoreItemData {
						index = -1,
						name = user.name,
						score = (!user.isLocalPlayer) ? user.GetScore(worldId, levelId) : this.user.GetScore(worldId, levelId),
						spriteId = user.imageId,
						facebookId = user.facebookId,
						hardMode = user.isLocalPlayer ? this.user.levelProgress.hardMode : user.levelProgress.hardMode,
					};
					friendData.sendType = user.isLocalPlayer ? HighscoreItemData.FacebookSendType.None : HighscoreItemData.FacebookSendType.Lives;
					friendData.sendAvailable = GetSendingAvailable(user, now);
					data = friendData;

					if (user.isLocalPlayer) {
						data.isLocalUser = true;
						userData = data;
					}

					itemData.Add(data);
				}
			}

			// Outside the loop, user is the injected property again. A local player with a
			// positive score but no friend-list entry gets a separate "you" row with sprite id
			// "player".
			int score = user.GetScore(worldId, levelId);
			if (score > 0 && userData == null) {
				userData = new HighscoreItemData {
					index = -1,
					name = localizationService.GetText("ui_highscore_you"),
					score = user.GetScore(worldId, levelId),
					spriteId = "player",
					facebookId = string.Empty,
					hardMode = user.levelProgress.hardMode,
					sendType = HighscoreItemData.FacebookSendType.None,
					sendAvailable = false,
					isLocalUser = true
				};

				itemData.Add(userData);
			}

			// The list goes to the signal before sorting, so any entries its handlers add are
			// sorted and numbered with the rest.
			getFakeFriendsScores.Dispatch(itemData);

			// Sorts in descending order of score: scores 50, 200 and 120 become 200, 120, 50 and
			// receive index 0, 1 and 2. centerIndex is -1 when userData is not in the list.
			itemData.Sort((HighscoreItemData a, HighscoreItemData b) => b.score.CompareTo(a.score));
			int centerIndex = itemData.IndexOf(userData);

			for (int i = 0, count = itemData.Count; i < count; i++) {
				itemData[i].index = i;
			}

			view.SetScores(itemData, centerIndex);
			view.Refresh();
		}

		/// <summary>
		/// Sending is allowed once the last "send_lives" request time plus the block duration is
		/// earlier than now. With a timer of 1000 and a duration of 3600, now 4600 is still blocked
		/// and 4601 allows it.
		/// </summary>
		bool GetSendingAvailable(IFacebookUser user, int timeNow) {
			return (user.GetRequestTimer("send_lives") + settings.requestBlockDurationLives) < timeNow;
		}

		/// <summary>
		/// Sends a "send_lives" request to one recipient, with title and message text looked up
		/// from keys built from the request type, then rebuilds the view.
		/// </summary>
		void OnItemClicked (string id) {
			 var requestType = "send_lives";

			var customData = new Dictionary<string, object>();
			customData["type"] = requestType;

			facebookService.mfsService.SendRequests(requestType,
			                    new List<string>{id},
			                    localizationService.GetText("fb_request_title_" + requestType),
			                    localizationService.GetText("fb_request_message_" + requestType, 1),
			                    customData);

			this.UpdateView();
		}
	}
}
