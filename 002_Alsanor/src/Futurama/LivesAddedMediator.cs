/*
 * Fills the lives-purchased confirmation with localized text. Continue runs the callback stored in
 * uiState.livesAdded, if one is set.
 */
using strange.extensions.mediation.impl;

namespace Alsanor.Futurama
{
	public class LivesAddedMediator : ManagedMediator<ILivesAddedView>
	{
		[Inject]
		public ILives lives { get; set; }

		[Inject]
		public IUIState uiState { get; set; }

		protected override void WireUp()
		{
			view.onContinue += Continue;
			// Texts are set as soon as the mediator is wired, not only on a later refresh.
			RefreshView();
		}

		protected override void TearDown()
		{
			view.onContinue -= Continue;
		}

        public override void RefreshView()
        {
            view.titleText = localizationService.GetText("ui_livesadded_title");
            view.purchaseSuccessfulText = localizationService.GetText("ui_livesadded_purchase_successful_text");
            view.buttonContinueText = localizationService.GetText("button_continue");
        }

		private void Continue()
		{
			// With no callback, Continue does nothing and the screen stays open.
			if(uiState.livesAdded.callback != null)
				uiState.livesAdded.callback();
		}
    }
}
