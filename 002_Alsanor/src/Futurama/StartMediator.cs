/*
 * Drives the level start popup: it fills the view with titles, stars, character, objectives, a
 * score target, the Facebook button, the event sticker and collection progress, then handles start
 * and close. `WireUp` and `TearDown` add and remove the same four handlers, and Facebook login or
 * logout reruns `RefreshView`. Starting goes through `uiState` and string events on
 * `managedViewEvent`. Depending on lives, a level modal and an unseen comic, it opens a modal, a
 * comic, the add-lives flow or the game itself. Closing resets the pregame boost selection and
 * returns to the world map behind a loading screen.
 */
using System.Collections.Generic;
using Alsanor.Pathea;
using Alsanor.UnityFramework;
using Alsanor.Utils;
using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	public class StartMediator : ManagedMediator<IStartView>
	{
		/// <summary>
		/// Event names dispatched through `managedViewEvent`.
		/// </summary>
		private const string UI_EVENT_START_GAME="!Start";
		const string UI_EVENT_START_MODAL="!Modal";

		[Inject]
		public IUser user { get; set; }

		[Inject]
		public ILevelDataProvider levelDataProvider { get; set; }

		[Inject]
		public LevelToObjectivesSignal levelToObjectives { get; set; }

		[Inject]
		public IFacebookService facebookService { get; set; }

		[Inject]
		public IImageCachingService imageCachingService { get; set; }

		[Inject]
		public IWorldConfig worldConfig { get; set; }

		[Inject]
		public IAssetService assetService { get; set; }

		[Inject]
		public  ILoadingScreenService loadingScreenService { get; set; }

		[Inject]
		public IPregameBoost pregameBoost { get; set; }

		[Inject]
		public IUIState uiState { get; set; }

		[Inject]
		public IEvents events { get; set; }

		[Inject]
		public  ICollections collections { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		/// <summary>
		/// Facebook login state changes rerun `RefreshView`, which updates the Facebook button and
		/// the friend score target.
		/// </summary>
		protected override void WireUp ()
		{
			view.onStart += OnStart;
			view.onCancel += OnClose;
			facebookService.onLogin += RefreshView;
			facebookService.onLogout += RefreshView;
		}

		protected override void TearDown ()
		{
			view.onStart -= OnStart;
			view.onCancel -= OnClose;
			facebookService.onLogin -= RefreshView;
			facebookService.onLogout -= RefreshView;
		}

		public override void RefreshView ()
		{
			// Both titles use the level number without the hard mode part. The hard mode level
			// goes into the subtitle instead.
			int currentLevelNumber = levelDataProvider.currentLevelProgress.ToIntIgnoringHardMode ();
			view.titleText = localizationService.GetText ("ui_start_title", currentLevelNumber);
			view.hardModeTitleText = localizationService.GetText ("ui_start_title", currentLevelNumber);
			view.hardModeSubtitleText = localizationService.GetText ("ui_start_hardmode", levelDataProvider.currentLevelProgress.hardMode);
			view.hardModeScoreObjectiveText = localizationService.GetText ("ui_start_hardmode_score");
			view.showHardModeTitle = user.hardModeActive;

			view.buttonText = localizationService.GetText ("button_play");
			view.faceBookDescriptionText = localizationService.GetText ("ui_start_facebook_login_description");

			ILevel level = levelDataProvider.currentLevel;
			int stars = user.GetStars (levelDataProvider.currentWorldIndex, levelDataProvider.currentLevelIndex);
			view.SetStars (stars);

			var charKey = level.characterId.ToString ().ToLower ();
			view.SetCharacter (charKey, localizationService.GetText ("character_" + charKey), level.characterSkin);
			view.SetWorld (levelDataProvider.currentWorldId);
			InitObjectiveList ();
			UpdateTargetScore ();

			// The loading screen is finished here only when a start-of-level comic is still
			// unseen.
			if (HasLevelStartComic ()) {
				loadingScreenService.FinishLoading ();
			}

			audioService.Play (AudioId.PopupAppearing);
			
			view.SetFacebookButtonActive (facebookService.state == FacebookState.LoggedOut);

			view.SetEventSticker (events.currentEventType);

			// The reset time is the period start plus `periodHours`, so a period starting at 10:00
			// with 24 hours resets at 10:00 the next day.
			bool isCollectionLevel = collections.IsCollectionLevel (
				levelDataProvider.currentLevelProgress);
			view.SetCollectiblesState (isCollectionLevel,
					user.collectionsData.periodStart.AddHours(collections.periodHours));
			if (isCollectionLevel) {
				SetUpCollectibles ();
				view.collectionShowDuration = settings.startScreenCollectionShowDuration;
			}
		}

		/// <summary>
		/// The card entry whose round count exactly equals the rounds played this period is passed
		/// as the just-unlocked index. Other round counts match no entry.
		/// </summary>
		private void SetUpCollectibles ()
		{
			var nextCardUnlockInfo = 
				collections.cardsUnlockInfo.Find(
					o => o.numRoundsToUnlockCard == user.collectionsData.roundsPlayedInPeriod);
			int cardUnlockedIndex = collections.cardsUnlockInfo.IndexOf(nextCardUnlockInfo);

			view.InitCollectibles(
				new CollectiblesProgressView.ViewData { 
					cardsUnlockInfo = collections.cardsUnlockInfo,
					roundsPlayed = user.collectionsData.roundsPlayedInPeriod,
					numCardsToClaim = user.collectionsData.cardsToClaim.Count,
					cardUnlockedIndex = cardUnlockedIndex,
					resetTime = user.collectionsData.periodStart.AddHours(collections.periodHours),
					resetText = localizationService.GetText("ui_collections_reset"),
					doubleCardsEventActive = events.currentEventType == 
											EventTypeId.DoubleCards
				}, audioService);
		}

		/// <summary>
		/// The target is chosen in priority order. First comes the friend with the lowest score
		/// above the user's best: with a best of 5000 and friends at 4000, 7000 and 9000, the
		/// target is 7000. Next is the next star threshold, then the user's own best score, and
		/// otherwise no target.
		/// </summary>
		private void UpdateTargetScore ()
		{
			int worldIndex = levelDataProvider.currentWorldIndex;
			int levelIndex = levelDataProvider.currentLevelIndex;
			List<FacebookUser> usersWithScoreForLevel = facebookService.GetUsersWithScoresForLevel (worldIndex, levelIndex);
			FacebookUser targetFacebookFriend = null;
			string thousandSeparator = localizationService.GetText ("thousands_separator");
			// `int.MaxValue` makes any friend score that beats the user's best qualify on the
			// first comparison.
			int lowestTargetHighScore = int.MaxValue;

			var currentLevel = levelDataProvider.currentLevel;
			if (usersWithScoreForLevel.Count > 0) {
				int highscore = user.GetScore (worldIndex, levelIndex);
				for (int i = 0; i < usersWithScoreForLevel.Count; i++) {
					FacebookUser friend = usersWithScoreForLevel [i];
					int userScore = friend.GetScore (worldIndex, levelIndex);
					if (userScore > highscore && userScore < lowestTargetHighScore) {
						targetFacebookFriend = friend;
						lowestTargetHighScore = userScore;
					}
				}
			}
			if (targetFacebookFriend != null) {
				
				Sprite targetImage = imageCachingService.GetImage (targetFacebookFriend.imageId);
				string scoreString = NumberHelpers.FormatWithThousandsSeparator (lowestTargetHighScore, thousandSeparator);
				string targetLabel = localizationService.GetText ("ui_friend_score_target", scoreString, targetFacebookFriend.name);
				view.SetFriendTargetScore (targetImage, targetLabel);
			} else {
				int stars = user.GetStars (worldIndex, levelIndex);
				// `starThresholds` is indexed by the current star count, so one star shows the
				// second threshold. With every star earned, the index is past the end and the
				// high-score branch is used.
				if (stars >= 0 && stars < currentLevel.starThresholds.Count) {
					int starScore = currentLevel.starThresholds[stars];
					string targetLabel = localizationService.GetText ("ui_star_target") + 
							": " + NumberHelpers.FormatWithThousandsSeparator (starScore, thousandSeparator);
					view.SetStarTarget (stars, targetLabel);
				} else {
					int highscore = user.GetScore (worldIndex, levelIndex);
					if (highscore > 0) {
						string highScoreLabel = localizationService.GetText ("ui_score_target", 
							NumberHelpers.FormatWithThousandsSeparator (user.GetScore (worldIndex, levelIndex), thousandSeparator));
						view.SetFriendTargetScore (null, highScoreLabel);
					} else {
						view.SetNoTarget ();
					}
				}
			}
		}

		/// <summary>
		/// Boss levels show the boss character instead of objectives. Other levels get their
		/// objectives and par path from `levelToObjectives`, which fills the list and the
		/// `ReturnValue` passed in.
		/// </summary>
		private void InitObjectiveList ()
		{
			ILevel level = levelDataProvider.currentLevel;

			if (level.hasBoss) {
				var charKey = levelDataProvider.currentLevel.bossBattle.bossCharacter.ToString ().ToLower ();
				view.SetBossCharacter (charKey, localizationService.GetText ("character_" + charKey));
			} else {
				var objectives = new List<ObjectiveProgress> ();
				var parPathString = new ReturnValue<string> ();
				levelToObjectives.Dispatch (levelDataProvider.currentLevel, objectives, parPathString);
				// In hard mode, the first objective whose first id is `"score"` is taken out of
				// the list and its target is shown separately. If there is none, an empty string
				// is passed.
				if (user.hardModeActive) {
					// Find the first explicit score objectives
					string hardModeObjective = string.Empty;
					for (int i = 0; i < objectives.Count; i++) {
						if (objectives [i].objectives [0] == "score") {
							hardModeObjective = objectives [i].target.ToString ();
							objectives.RemoveAt (i);
							break;
						}
					}

					view.SetHardModeObjectives (objectives, hardModeObjective, parPathString.value);
				} else {
					view.SetObjectives (objectives, parPathString.value);
				}
			}
		}

		protected override void OnBackButtonPressed ()
		{
			// Routes the back button through the same input gate as the cancel button.
			IfAcceptingInput (OnClose);
		}

		/// <summary>
		/// Ignored while the mediator is not accepting input. Otherwise it plays the button sound
		/// and crossfades to the game music before deciding where to go.
		/// </summary>
		private void OnStart ()
		{
			if (!IsAcceptingInput ()) {
				return;
			}

			audioService.Play (AudioId.NeutralButton);
			audioService.Crossfade (MusicStreamId.WorldMap, 
				MusicStreamId.Game, AudioId.Default);

			bool showModal = false;
			int levelIndex = levelDataProvider.currentLevelIndex;
			int worldIndex = levelDataProvider.currentWorldIndex;
			World world = worldConfig.worlds [levelDataProvider.currentWorldIndex];
			Modal levelModal = world.GetModal (levelIndex, Modal.DisplayTime.LevelStart);
			Comic levelComic = world.GetComic (levelIndex, Comic.DisplayTime.LevelStart);
			// With at least one life or unlimited lives, the level goes ahead. Otherwise the
			// add-lives flow opens and starts the game through its callback.
			if (user.lives >= 1 || user.IsUnlimitedLivesActive () || showModal) {
				// The game starts straight away when there is no comic, story is disabled, the
				// comic was already seen in the current hard mode, or its assets are unavailable.
				if (levelModal != null && !showModal) {
					uiState.modal.modalData = levelModal;
					uiState.modal.worldId = levelDataProvider.currentWorldId;
					uiState.modal.callback = null;
					managedViewEvent.Dispatch (UI_EVENT_START_MODAL);
				} else if (levelComic == null || !user.hasStoryEnabled
				    || user.progressMarkers.IsComicSet(user.GetCurrentHardMode(), worldIndex, levelComic)
				    || !levelComic.ComicAssetsAvailable(assetService)) {
					managedViewEvent.Dispatch (UI_EVENT_START_GAME);
				}

				// The comic is shown only with story enabled and when it has not been seen in the
				// current hard mode. Its callback dispatches the start event.
				if (levelComic != null && !showModal
				    && user.hasStoryEnabled
				    && !user.progressMarkers.IsComicSet(user.GetCurrentHardMode(), worldIndex, levelComic)) {
					if (levelComic.ComicAssetsAvailable(assetService)) {
						// The callback captures this local reference and dispatches the start
						// event when the comic view invokes it.
						var managedEventDispatcher = managedViewEvent;
							uiState.comic.Reset();
							uiState.comic.comicData = levelComic;
							uiState.comic.callback =
								delegate
							{
								managedEventDispatcher.Dispatch(UI_EVENT_START_GAME);
							};
							uiState.comic.source = UIState.Comic.Source.Game;
							managedEventDispatcher.Dispatch("!DisplayComic");
					} else {
						// When the assets are missing, the branch above has already started the
						// game, so only a warning is logged here.
						Log.Warning ("CDN : REQUESTED RESOURCE UNAVAILABLE " + levelComic.resourcePath);
					}
				}
			} else {
				var managedEventDispatcher = managedViewEvent;
				uiState.addLives.callback =
					delegate
				{
					managedEventDispatcher.Dispatch(UI_EVENT_START_GAME);
				};
				uiState.addLives.referrer = UIState.AddLives.Referrer.StartOfRound;
				uiState.addLives.beginTutorial = true;
				// This event name is prefixed with the screen id, unlike the other events
				// dispatched here.
				managedViewEvent.Dispatch (_screenId + "!AddLives");
			}
		}

		/// <summary>
		/// Checks only that a start-of-level comic exists and is unseen in the current hard mode.
		/// Unlike `OnStart`, it ignores the story setting and asset availability.
		/// </summary>
		private bool HasLevelStartComic ()
		{
			int worldIndex = levelDataProvider.currentWorldIndex;
			World world = worldConfig.worlds [worldIndex];
			Comic levelComic = world.GetComic (levelDataProvider.currentLevelIndex, 
				Comic.DisplayTime.LevelStart);
			return levelComic != null && 
				!user.progressMarkers.IsComicSet(user.GetCurrentHardMode(), worldIndex, levelComic);
		}

		/// <summary>
		/// The order is sound, cancel event, then clearing the pregame boost selection so it does
		/// not carry into the next level. The world map is shown from the loading screen's
		/// callback.
		/// </summary>
		private void OnClose ()
		{
			IfAcceptingInput (()=> {
				audioService.Play (AudioId.NegativeButton);
				managedViewEvent.Dispatch ("!Cancel");
				pregameBoost.Reset ();
				loadingScreenService.StartLoading (() => {
					managedViewEvent.Dispatch ("!ShowWorldMap");
				});
			});

		}
	}
}
