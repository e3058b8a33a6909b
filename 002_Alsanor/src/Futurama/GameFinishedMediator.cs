/*
 * Handles the screen shown once regular mode is completed. It ends the loading screen before
 * showing and fills four localized texts. On continue, it sets the hard mode unlocked state to
 * InitialUnlock and then asks for the hard mode unlocked view.
 */
using Alsanor.Futurama;

namespace Alsanor.Futurama
{
    public class GameFinishedMediator : ManagedMediator<IGameFinishedView>
    {
        [Inject] public ILoadingScreenService loadingScreenService { get; set; }
		[Inject] public InitFirstSessionSignal initFirstSession { get; set; }
        [Inject] public IUser user { get; set; }
        [Inject] public IUIState uiState { get; set; }

        protected override void WireUp()
        {
            view.onContinue += OnContinue;
        }

        protected override void TearDown()
        {
            view.onContinue -= OnContinue;
        }

        protected override void OnShow()
        {
            // Loading finishes before the base show logic runs, so the screen appears without the
            // loading overlay.
            loadingScreenService.FinishLoading();
            base.OnShow();
        }

        public override void RefreshView()
        {
            view.titleText = localizationService.GetText("ui_regularmode_completed_title");
            view.captionText = localizationService.GetText("ui_regularmode_completed_info");
            view.galleryUnlockText = localizationService.GetText("ui_regularmode_completed_galleryunlock");
            view.buttonText = localizationService.GetText("ui_regularmode_completed_button");
        }

        private void OnContinue()
        {
            // The state is set before the event so the hard mode view reads InitialUnlock when it
            // is shown.
            uiState.hardModeUnlocked.state = HardModeUnlockedView.State.InitialUnlock;
            managedViewEvent.Dispatch("!ShowHardModeUnlocked");
        }
    }
}
