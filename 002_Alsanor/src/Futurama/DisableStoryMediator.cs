/*
 * Mediates a popup asking the reader whether to keep the story enabled. On show it fills localized
 * texts and has the view enable its buttons after a delay. Either choice goes through Submit,
 * which stores the preference, tracks it, adds a hard-mode progress marker, saves the user and
 * closes the view.
 */
using TrackingEvent = System.Collections.Generic.Dictionary<string, object>;

namespace Alsanor.Futurama
{
	public class DisableStoryMediator : ManagedMediator<IDisableStoryView>
	{
		private const float DISSABLED_BUTTONS_DURATION = 2f;

		[Inject]
		public IUser user { get; set; }

		[Inject]
		public SaveUserSignal saveUser { get; set; }

		[Inject]
		public QuitComicSignal quitComicSignal { get; set; }

		[Inject]
		public ITrackingService trackingService { get; set; }

		[Inject]
		public IUIState uiState { get; set; }

		protected override void WireUp()
		{
			view.onEnableStory += OnEnableStory;
			view.onDisableStory += OnDisableStory;
		}

		protected override void TearDown()
		{
			view.onEnableStory -= OnEnableStory;
			view.onDisableStory -= OnDisableStory;
		}

		protected override void OnShow()
		{
			view.titleText = localizationService.GetText("ui_readerdetection_title");
			view.captionText = localizationService.GetText("ui_readerdetection_description");
			view.enableStoryButtonText = localizationService.GetText("ui_readerdetection_buttonnohide");
			view.disableStoryButtonText = localizationService.GetText("ui_readerdetection_buttonhide");
			view.EnableButtonsAfter(DISSABLED_BUTTONS_DURATION);
			base.OnShow();
		}

		void OnEnableStory()
		{
			Submit(hasStoryEnabled: true);
			// Enabling quits the comic only when the comic state asks to close after this popup.
			if (uiState.comic.closeAfterDisableStoryPopup)
			{
				quitComicSignal.Dispatch();
			}
		}

		void OnDisableStory()
		{
			Submit(hasStoryEnabled: false);
			// Disabling always quits the comic.
			quitComicSignal.Dispatch();
		}

		private void Submit(bool hasStoryEnabled)
		{
			user.hasStoryEnabled = hasStoryEnabled;
			// The second tracking value is watch_more when enabled, stop_comics when disabled.
			trackingService.TrackEvent("Reader", new TrackingEvent
			{
				{ "st1", "Popup" },
				{ "st2", hasStoryEnabled ? "watch_more" : "stop_comics" }
			});

			user.progressMarkers.AddToHardMode(user.GetCurrentHardMode(), "DisStoryPop");
			var dispatch = true;
			// The save runs after the preference and marker are set, so both are included.
			saveUser.Dispatch(dispatch);
			managedViewEvent.Dispatch("!Close");
		}
	}
}
