/*
 * Fills the hard-mode-unlocked dialog from uiState.hardModeUnlocked.state and the user's hard-mode
 * level, and turns the dialog's continue and close events into app signals. RefreshView writes
 * every label first, then calls SetState to choose which panels show and SetHardMode to set the
 * badge. Each Get...Text helper switches on the same state and returns "NOT_SET" when the state
 * has no case of its own, for example GetReturnButtonText in InitialUnlock. WireUp and TearDown
 * add and remove the same two handlers, so a torn-down view keeps no reference to this mediator.
 */
using Alsanor.Strange.Hammerjet.Core;
using Alsanor.Strange.Mediators;
using Alsanor.Futurama;

namespace Alsanor.Futurama {
	public class HardModeUnlockedMediator : ManagedMediator<IHardModeUnlockedView> {
		[Inject]
		public ILoadingScreenService loadingScreenService { get; set; }
		[Inject]
		public InitFirstSessionSignal initFirstSession { get; set; }
		[Inject]
		public IUser user { get; set; }
		[Inject]
		public SaveUserSignal saveUser { get; set; }
		[Inject]
		public IUIState uiState { get; set; }
		[Inject]
		public UnlockHardModeSignal unlockHardMode { get; set; }

		protected override void WireUp () {
			view.onContinue += OnContinue;
			view.onClose += OnClose;
		}

		protected override void TearDown () {
			view.onContinue -= OnContinue;
			view.onClose -= OnClose;
		}

		protected override void OnShow() {
			loadingScreenService.FinishLoading();
			base.OnShow();
		}

		public override void RefreshView () {
			view.titleText = GetTitleText();
			view.initalUnlockText = localizationService.GetText("ui_hardmode_unlocked_info");
			view.badgeRewardText = GetBadgeRewardText();
			view.infoText = GetInfoText();
			view.rewardsTitle = localizationService.GetText("ui_hardmode_unlocked_rewardsinfo_title");
			view.reward1Text = localizationService.GetText("ui_hardmode_unlocked_rewardsinfo_collections");
			view.reward2Text = localizationService.GetText("ui_hardmode_unlocked_rewardsinfo_badges");
			view.reward3Text = localizationService.GetText("ui_hardmode_unlocked_rewardsinfo_dailybar");
			view.captionText = GetCaptionText();
			view.extraInfoText = localizationService.GetText("ui_hardmode_unlocked_info_extra");
			view.startButtonText = GetStartButtonText();
			view.returnButtonText = GetReturnButtonText();

			// The badge is given the next level up: with levelProgress.hardMode at 2, the view
			// shows hard mode 3.
			view.SetState(uiState.hardModeUnlocked.state);
			view.SetHardMode(user.levelProgress.hardMode + 1);
		}

		/// <summary>
		/// Resets the world-map UI state before asking this dialog to close through
		/// managedViewEvent.
		/// </summary>
		void OnClose () {
			uiState.worldMap.Reset();
			managedViewEvent.Dispatch("!Close");
		}

		/// <summary>
		/// Only dispatches the unlock signal; this method does not close the dialog itself.
		/// </summary>
		void OnContinue () {
			unlockHardMode.Dispatch();
		}

		/// <summary>
		/// The title key depends on the state. HigherUnlock formats it with the current hardMode
		/// and Reminder with hardMode + 1, so with hardMode 2 the completed title gets 2 and the
		/// restart title gets 3.
		/// </summary>
		string GetTitleText() {
			var text = "NOT_SET";

			switch (uiState.hardModeUnlocked.state) {
			case HardModeUnlockedView.State.InitialUnlock:
				text = localizationService.GetText("ui_hardmode_unlocked_title");
				break;

			case HardModeUnlockedView.State.HigherUnlock:
				text = localizationService.GetText("ui_hardmode_completed_title", user.levelProgress.hardMode);
				break;

			case HardModeUnlockedView.State.Reminder:
				text = localizationService.GetText("ui_hardmode_restart_title", user.levelProgress.hardMode + 1);
				break;
			}

			return text;
		}

		/// <summary>
		/// InitialUnlock has no case here, so infoText is "NOT_SET" in that state.
		/// </summary>
		string GetInfoText() {
			var text = "NOT_SET";

			switch (uiState.hardModeUnlocked.state) {
			case HardModeUnlockedView.State.HigherUnlock:
				text = localizationService.GetText("ui_hardmode_completed_info_extra");
				break;

			case HardModeUnlockedView.State.Reminder:
				text = localizationService.GetText("ui_hardmode_restart_info");
				break;
			}

			return text;
		}

		/// <summary>
		/// For Reminder this returns the same key as GetInfoText's Reminder case.
		/// </summary>
		string GetBadgeRewardText() {
			var text = "NOT_SET";

			switch (uiState.hardModeUnlocked.state) {
			case HardModeUnlockedView.State.HigherUnlock:
				text = localizationService.GetText("ui_hardmode_completed_info");
				break;

			case HardModeUnlockedView.State.Reminder:
				text = localizationService.GetText("ui_hardmode_restart_info");
				break;
			}

			return text;
		}

		string GetCaptionText() {
			var text = "NOT_SET";

			switch (uiState.hardModeUnlocked.state) {
			case HardModeUnlockedView.State.HigherUnlock:
				text = localizationService.GetText("ui_hardmode_completed_info_extra");
				break;

			case HardModeUnlockedView.State.Reminder:
				text = localizationService.GetText("ui_hardmode_restart_info_extra");
				break;
			}

			return text;
		}

		/// <summary>
		/// All three State values have a case here, so the start button never keeps "NOT_SET" for a
		/// defined state.
		/// </summary>
		string GetStartButtonText() {
			var text = "NOT_SET";

			switch (uiState.hardModeUnlocked.state) {
			case HardModeUnlockedView.State.InitialUnlock:
				text = localizationService.GetText("ui_hardmode_unlocked_button");
				break;

			case HardModeUnlockedView.State.HigherUnlock:
				text = localizationService.GetText("ui_hardmode_completed_button_restart");
				break;

			case HardModeUnlockedView.State.Reminder:
				text = localizationService.GetText("ui_hardmode_restart_button_restart");
				break;
			}

			return text;
		}

		/// <summary>
		/// InitialUnlock gets "NOT_SET" here; SetState hides the return button in that state.
		/// </summary>
		string GetReturnButtonText() {
			var text = "NOT_SET";

			switch (uiState.hardModeUnlocked.state) {
			case HardModeUnlockedView.State.HigherUnlock:
				text = localizationService.GetText("ui_hardmode_completed_button_return");
				break;

			case HardModeUnlockedView.State.Reminder:
				text = localizationService.GetText("ui_hardmode_restart_button_return");
				break;
			}

			return text;
		}

	}
}
