/*
 * Drives the storybook screen. On show it builds one data record for each non-null comic of every
 * world before the end of content, with its texts and a state, and hands them to the view with the
 * chapter titles. Pressing an entry does one of four things: it is ignored, it clears a recorded
 * download failure, it starts a download that is re-checked after four seconds, or it stores the
 * comic and a return callback in shared UI state and loads the comic screen. The epilogue gallery
 * side keeps a current character index, changed by arrow presses, which RefreshView uses for the
 * texts, the image and the collection link.
 */
using System;
using System.Collections.Generic;

namespace Alsanor.Solvovio
{	
	public class StoryBookMediator : ManagedMediator<IStoryBookView>
	{
		[Inject] public ILocalizationService localisationService { get; set; }
		[Inject] public IWorldConfig worldConfig { get; set; }
        [Inject] public IAssetService assetService { get; set; }
        [Inject] public ILevelDataProvider levelDataProvider { get; set; }
        [Inject] public ILoadingScreenService loadingScreen { get; set; }
        [Inject] public IUIState uiState { get; set; }
        [Inject] public DelayedExecutionSignal delayedExecution { get; set; }
        [Inject] public IUser user { get; set; }
        [Inject] public ISettings settings { get; set; }
        [Inject] public ITrackingService trackingService { get; set; }
        [Inject] public IAchievementsService achievementsService { get; set; }
        [Inject] public ILoadingScreenService loadingScreenService {get; set; }

        /// <summary>
        /// True from the start of a forced download until its delayed check runs while the view is
        /// active; while it is set, entry presses are ignored.
        /// </summary>
        private bool _downloadingComic = false;
        /// <summary>
        /// World and comic of the one entry whose last download failed; both are -1 when none is
        /// recorded, and only one failure is kept at a time.
        /// </summary>
        private int _downloadFailedWorldId;
        private int _downloadFailedComicId;

        /// <summary>
        /// Index into settings.epilogueArtGallery.characters for the gallery character shown;
        /// OnArrowPressed wraps it to stay in range.
        /// </summary>
        private int _currentCharacterIndex = 0;

		/// <summary>
		/// Subscribes the same handlers that OnRemove unsubscribes; the two lists must stay in step
		/// so no handler is left attached to the view after removal.
		/// </summary>
		public override void OnRegister()
		{
			base.OnRegister();

			view.onEntryPressed += OnEntryPressed;
			view.onClosePressed += OnClosePressed;
			view.onGalleryTabPressed += OnGalleryTabPressed;
			view.onStoryTabPressed += OnStoryTabPressed;
			view.onArrowPressed += OnArrowPressed;
			view.onGoTherePressed += OnGoTherePressed;

			base.OnShow();
			RefreshView();			
		}

		public override void OnRemove()
		{
			base.OnRemove();

			view.onEntryPressed -= OnEntryPressed;
			view.onClosePressed -= OnClosePressed;
			view.onGalleryTabPressed -= OnGalleryTabPressed;
			view.onStoryTabPressed -= OnStoryTabPressed;
			view.onArrowPressed -= OnArrowPressed;
			view.onGoTherePressed -= OnGoTherePressed;
		}
		
		/// <summary>
		/// State priority is Locked, then Failed, then ContentMissing, then Play, so a
		/// locked comic never shows a download overlay.
		/// </summary>
		private StoryBookComicEntry.StoryBookComicEntryState GetComicState(int worldId, int comicId)
        {
			Comic comicData = worldConfig.worlds[worldId].comics[comicId];

			// A comic is locked while its unlock point, its world and levelIndex as a Progress, is
			// greater than the user's level progress.
			bool locked = new Progress { world = worldId, level = comicData.levelIndex } > user.levelProgress;
			bool contentMissing = !comicData.ComicAssetsAvailable(assetService);
			// Matches only the single remembered failed pair; after a reset to -1, no valid index
			// matches.
			bool downloadFailed = (_downloadFailedWorldId == worldId) && (_downloadFailedComicId == comicId);

			StoryBookComicEntry.StoryBookComicEntryState state = locked ? StoryBookComicEntry.StoryBookComicEntryState.Locked :
				downloadFailed ? StoryBookComicEntry.StoryBookComicEntryState.Failed :
				contentMissing ? StoryBookComicEntry.StoryBookComicEntryState.ContentMissing :
				StoryBookComicEntry.StoryBookComicEntryState.Play;

			return state;
        }

        private void UpdateComicState(int worldId, int comicId)
        {
			view.SetEntryState(worldId, comicId, GetComicState(worldId, comicId));
		}

		private void OnEntryPressed(int worldId, int comicId)
		{
			IfAcceptingInput(() =>
			{
				Comic comicData = worldConfig.worlds[worldId].comics[comicId];

				// Same lock test as GetComicState; a locked entry, or any press during a download,
				// does nothing.
				bool locked = new Progress { world = worldId, level = comicData.levelIndex } > user.levelProgress;
				if (locked || _downloadingComic)
				{
					return;
				}

				// A recorded failure is cleared here whichever entry was pressed, that entry is
				// redrawn and the press ends. For example, after comic (2,1) failed, a press on
				// (3,0) only restores (2,1), and a second press is needed to act.
				if (_downloadFailedWorldId >= 0 && _downloadFailedComicId >= 0)
				{
                    int oldDownloadFailedWorldId = _downloadFailedWorldId;
                    int oldDownloadFailedComicId = _downloadFailedComicId;
                    _downloadFailedWorldId = -1;
				    _downloadFailedComicId = -1;
					UpdateComicState(oldDownloadFailedWorldId, oldDownloadFailedComicId);
					return;
				}

				// If the assets are present, the download branch is skipped and the comic opens
				// directly.
				bool contentMissing = !comicData.ComicAssetsAvailable(assetService);

				if (contentMissing)
				{
					_downloadingComic = true;
					// Only the first resource path is forced; afterwards ComicAssetsAvailable
					// decides whether the download succeeded.
					assetService.ForceDownloadResource(comicData.GetResourcePaths()[0]);
					view.SetEntryState(worldId, comicId, StoryBookComicEntry.StoryBookComicEntryState.Downloading);
					// st2 pads both numbers to two digits, so world 2 at level 5 gives "w02l05".
					trackingService.TrackEvent("Storybook", new Dictionary<string, object> {
						{ "st1", "Download" },
						{ "st2", string.Format("w{0:d2}l{1:d2}", worldId, comicData.levelIndex) }
					});
					// After 4 seconds the outcome is checked once; if the view is no longer active
					// nothing changes here, and OnShow resets the flags on the next visit.
					delayedExecution.Dispatch(4f, delegate()
					{
						if (_viewState == UIFlow.ViewState.Active)
	    				{
							_downloadingComic = false;
		    				// If the assets are still missing, this comic is recorded as failed,
		    				// so GetComicState reports Failed until the next press clears it.
		    				if(!comicData.ComicAssetsAvailable(assetService))
		    				{
		    					_downloadFailedComicId = comicId;
		    					_downloadFailedWorldId = worldId;
		    				}

							UpdateComicState(worldId, comicId);
	    				}
					});
					return;
				}

				var dispatcher = this.managedViewEvent;

				// The comic screen reads this state: its callback reopens the storybook, and
				// startWorld/startComic make OnShow pass this comic to view.Init so the list
				// scrolls back to it.
				uiState.comic.Reset();
				uiState.comic.worldIndex = worldId;
				uiState.comic.comicData = comicData;
				uiState.comic.callback = delegate() {
					loadingScreen.StartLoading(delegate {
						dispatcher.Dispatch("!StoryBook");
					});
				};
				uiState.comic.source = UIState.Comic.Source.Storybook;
				uiState.storyBook.Reset();
				uiState.storyBook.startWorld = worldId;
				uiState.storyBook.startComic = comicId;

				_viewState = UIFlow.ViewState.AnimatingOut;

				loadingScreen.StartLoading(delegate {
					dispatcher.Dispatch("!DisplayComic");
				});

				achievementsService.Unlock ("ACHIEVEMENT_ID_PLACEHOLDER");
			});
		}

		/// <summary>
		/// Builds the two-line chapter header: a title, then the world's subtitle keyed by
		/// levelDataProvider.worlds. Worlds 0 and 21 use the fixed prolog and epilog keys; every
		/// other world passes its index to the chapter title text.
		/// </summary>
		private string GetChapterText(int worldId)
		{
			string worldText = string.Empty;

			string subtitleText = localizationService.GetText("world_subtitle_"+ levelDataProvider.worlds[worldId]);

			if (worldId == 0)
			{
				worldText =localizationService.GetText("world_chapter_title_prolog");
			}
			else if (worldId == 21)
			{
				worldText = localizationService.GetText("world_chapter_title_epilog");
			}
			else
			{
				worldText = localizationService.GetText("world_chapter_title",worldId);
			}

			return string.Format("{0}\n{1}",worldText, subtitleText);
		}

		protected override void OnShow()
		{
			base.OnShow();

			audioService.FadeOut(MusicStreamId.WorldMap);

			// Clears download state from any earlier visit so stale Downloading or Failed marks
			// don't carry over.
			_downloadingComic = false;
			_downloadFailedWorldId = -1;
		    _downloadFailedComicId = -1;

		    string lockedComicTitle = localisationService.GetText("ui_storybook_locked_title");
			string lockedComicBody = localisationService.GetText("ui_storybook_locked_body");

			List<string> chapters = new List<string>();
		    List<StoryBookComicData> comics = new List<StoryBookComicData>();
			// chapters gets one text per shown world, in world order; comics gets records grouped
			// by world, which the view's chapter headers rely on.
			for (int worldIndex = 0; worldIndex < worldConfig.worlds.Count; worldIndex++)
			{
				//Don't show locked worlds
				if(settings.releaseDates.endOfContent <= new Progress { world = worldIndex, level = 0 })
				{
					continue;
				}

				chapters.Add(GetChapterText(worldIndex));

				for (int comicIndex = 0; comicIndex < worldConfig.worlds[worldIndex].comics.Count; comicIndex++)
				{
					Comic comicData = worldConfig.worlds[worldIndex].comics[comicIndex];
					// Null slots are skipped, but comicIndex still advances, so ids and
					// localisation keys keep their positions.
					if (comicData == null)
					{
						continue;
					}

					StoryBookComicEntry.StoryBookComicEntryState state = GetComicState(worldIndex, comicIndex);

					// Keys are one-based: world 3 with comic index 0 gives "world03_comic01".
					string locKey = string.Format("world{0:d2}_comic{1:d2}", worldIndex, comicIndex + 1);
					string unlockedTitle = localisationService.GetText("ui_storybook_title_" + locKey);
					string unlockedBody = localisationService.GetText("ui_storybook_body_" + locKey);

					Progress lockedProgress = new Progress { world = worldIndex, level = comicData.levelIndex };

				    // Only ContentMissing entries get the real title and body on their locked
				    // labels; every other state shows the generic locked texts, with the body
				    // formatted from lockedProgress.ToInt(). previewScreenshotId is the world
				    // index, which picks the view's screenshot.
				    comics.Add(new StoryBookComicData
				    {
				        lockedComicTitle = (state != StoryBookComicEntry.StoryBookComicEntryState.ContentMissing) ? lockedComicTitle : unlockedTitle,
						lockedComicBody = (state != StoryBookComicEntry.StoryBookComicEntryState.ContentMissing) ? string.Format(lockedComicBody, lockedProgress.ToInt()) : unlockedBody,
						unlockedComicTitle = unlockedTitle,
						unlockedComicBody = unlockedBody,
						overlayDownloading = localisationService.GetText("ui_storybook_overlay_downloading"),
						overlayFailed = localisationService.GetText("ui_storybook_overlay_failed"),
						previewScreenshot = null,
						previewScreenshotId = worldIndex,
						state = state,
				        worldId = worldIndex,
				        comicId = comicIndex
				    });
				}
			}

			// ShouldShowGalleryTab clears characterToShow as it reads it; the tab buttons appear
			// only once hardMode progress is above 0.
			view.Init(comics, chapters, uiState.storyBook.startWorld, uiState.storyBook.startComic, ShouldShowGalleryTab(), ShouldShowButtonTabs());

			loadingScreen.FinishLoading(delegate { }, 1);
			trackingService.TrackEvent("Storybook", new Dictionary<string, object> {
					{ "st1", "Open" }
				}
			);
		}

		/// <summary>
		/// Restores the world map music that OnShow faded out, tracks the close and leaves through
		/// the loading screen with "!Close"; the back button takes this same path.
		/// </summary>
		private void OnClosePressed()
		{
			IfAcceptingInput(() => {
				audioService.FadeIn(MusicStreamId.WorldMap);
				trackingService.TrackEvent("Storybook", new Dictionary<string, object> {
						{ "st1", "Close" }
					}
				);
				_viewState = UIFlow.ViewState.AnimatingOut;
				var dispatcher = this.managedViewEvent;
				loadingScreen.StartLoading(delegate {
					dispatcher.Dispatch("!Close");
				});
			});
		}

		protected override void OnBackButtonPressed()
		{
			OnClosePressed();
		}

		public override void RefreshView()
		{
			view.titleText = localisationService.GetText("ui_storybook_title");
			view.epilogueTitleText = localisationService.GetText("ui_epilogue_title");

			// Defaults to the character at the current index; a non-empty characterToShow
			// overrides it and moves the index to that character.
			string characterId = settings.epilogueArtGallery.characters[_currentCharacterIndex].id;
			string collectionId = settings.epilogueArtGallery.characters[_currentCharacterIndex].collectionId;

			if (!string.IsNullOrEmpty(uiState.storyBook.characterToShow))
			{
				characterId = uiState.storyBook.characterToShow;
				_currentCharacterIndex = settings.epilogueArtGallery.characters.FindIndex(character => character.id == characterId);
				collectionId = settings.epilogueArtGallery.characters[_currentCharacterIndex].collectionId;
			}

			// A locked character gets the locked info text and an empty id, which makes the view
			// show the frame's locked image.
			if (IsCurrentCharacterLocked())
			{
				view.epilogueInfoText = localisationService.GetText("ui_epilogue_info_locked");
				view.SetCharacterImage(_currentCharacterIndex, string.Empty);
			}
			else
			{
				view.epilogueInfoText = localisationService.GetText("ui_epilogue_info_" + characterId);
				view.SetCharacterImage(_currentCharacterIndex, characterId);
			}

			view.epilogueCharacterText = localisationService.GetText("character_" + characterId);
			// The collection name is looked up from collectionId and formatted into the collection
			// info text; an empty collectionId hides the collection area below.
			view.epilogueCollectionText = localisationService.GetText("ui_epilogue_collection_info", localizationService.GetText("ui_collection_name_" + collectionId));

			view.epilogueButtonText = localisationService.GetText("ui_epilogue_button");

			view.SetCollectionAreaVisible(!string.IsNullOrEmpty(collectionId));
			
			view.Refresh();
		}

		/// <summary>
		/// Locked means the current character's id is not among the user's unlocked gallery
		/// characters.
		/// </summary>
		private bool IsCurrentCharacterLocked()
		{
			string characterId = settings.epilogueArtGallery.characters[_currentCharacterIndex].id;
			return !user.unlockedArtGalleryCharacters.Contains(characterId);
		}

		/// <summary>
		/// Reads and clears the requested character, so one request opens the gallery tab at most
		/// once; RefreshView reads the same field and sees it only if it runs before this.
		/// </summary>
		private bool ShouldShowGalleryTab()
		{
			bool tempTab = !string.IsNullOrEmpty(uiState.storyBook.characterToShow);
			uiState.storyBook.characterToShow = string.Empty;
			return tempTab;
		}

		private bool ShouldShowButtonTabs()
		{
			return user.levelProgress.hardMode > 0;
		}

		private void OnGalleryTabPressed()
		{
			view.SetSelectedTab(false);
		}

		private void OnStoryTabPressed()
		{
			view.SetSelectedTab(true);
		}

		/// <summary>
		/// Steps the index and wraps both ways, then redraws: with 3 characters, right from 2 gives
		/// 0 and left from 0 gives 2.
		/// </summary>
		private void OnArrowPressed(bool right)
		{
			if (right)
			{
				_currentCharacterIndex++;
			}
			else 
			{
				_currentCharacterIndex--;
			}

			if (_currentCharacterIndex >= settings.epilogueArtGallery.characters.Count)
			{
				_currentCharacterIndex = 0;
			}
			else if (_currentCharacterIndex < 0)
			{
				_currentCharacterIndex = settings.epilogueArtGallery.characters.Count - 1;
			}

			RefreshView();
		}

		/// <summary>
		/// Stores the shown character's id as the collections screen target, hides this screen and
		/// loads "!ShowCollections".
		/// </summary>
		private void OnGoTherePressed()
		{
			uiState.collections.targetReward = settings.epilogueArtGallery.characters[_currentCharacterIndex].id;
			base.OnHide();
			var dispatcher = managedViewEvent;
			loadingScreenService.StartLoading(delegate {
				dispatcher.Dispatch("!ShowCollections");
			});
		}
	}

    /// <summary>
    /// Record for one comic entry, passed from OnShow to StoryBookView.Init; worldId and comicId
    /// later identify the entry for SetEntryState.
    /// </summary>
    public class StoryBookComicData
    {
        public string lockedComicTitle;
        public string lockedComicBody;
        public string unlockedComicTitle;
        public string unlockedComicBody;

        public string overlayDownloading;
        public string overlayFailed;

        public UnityEngine.Sprite previewScreenshot;
        public int previewScreenshotId; // Temporarily used for assigning pre-set preview screenshots

        /// <summary>
        /// Initial state from GetComicState; later changes go straight to the view through
        /// SetEntryState.
        /// </summary>
        public StoryBookComicEntry.StoryBookComicEntryState state;

        public int worldId;
        public int comicId;
    }
}
