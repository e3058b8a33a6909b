/*
 * Fills the lives-purchase tutorial confirmation with localized text, the refill time in minutes
 * and the refill price. On continue, it tracks a funnel step for the current level and dispatches
 * "!Start".
 */
using strange.extensions.mediation.impl;

namespace Alsanor.Futurama
{
	public class LivesAddedTutorialMediator : ManagedMediator<ILivesAddedTutorialView>
	{
		[Inject]
		public ILives lives { get; set; }

		[Inject]
		public IUIState uiState { get; set; }

		[Inject]
		public IUser user { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public IPricing pricing { get; set; }

		[Inject]
		public TrackFunnelSignal trackFunnel { get; set; }

		[Inject]
		public ILevelDataProvider levelDataProvider { get; set; }

		protected override void WireUp()
		{
			view.onContinue += Continue;
			RefreshView();
		}

		protected override void TearDown()
		{
			view.onContinue -= Continue;
		}

        public override void RefreshView()
        {
            view.titleText = localizationService.GetText("ui_livesadded_purchase_tutorial_successful_title");
            view.freeLivesText = localizationService.GetText("ui_livesadded_purchase_tutorial_successful_info");
            // The refill time is passed as minutes. For example, 1800 seconds becomes 30.
            view.descriptionText = localizationService.GetText("ui_livesadded_purchase_tutorial_successful_remember", settings.livesRefillTimeSeconds / 60);
            view.buttonContinueText = localizationService.GetText("ui_livesadded_purchase_tutorial_successful_continue");
			view.bucksText = pricing.livesRefillPrice.ToString();
		}

		private void Continue()
		{
			// The funnel step is the level progress times 100 plus 75. For example, progress 12
			// gives 1275.
			trackFunnel.Dispatch(levelDataProvider.currentLevelProgress.ToInt() * 100 + 75, "Buyer_tutorial_lives_end");
			managedViewEvent.Dispatch("!Start");
		}
    }
}
