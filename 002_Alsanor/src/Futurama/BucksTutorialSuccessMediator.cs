/*
 * Fills the bucks-tutorial success popup with localized text and, when it closes, records the
 * tutorial as finished. WireUp subscribes OnClose to the view's onClose event and fills the labels
 * through RefreshView, and TearDown unsubscribes the same handler. On close the progress markers
 * and the world-map flag change first. Then the user is saved, the funnel step is tracked and a
 * close event goes out through managedViewEvent.
 */
using System.Runtime.CompilerServices;
using Alsanor.UnityFramework;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public class BucksTutorialSuccessMediator : ManagedMediator<IBucksTutorialSuccessView>
    {

        [Inject]
        public ISettings settingsConfig { get; set; }

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public SaveUserSignal saveUser { get; set; }

        [Inject]
        public IUIState uiState { get; set; }

        [Inject]
        public TrackFunnelSignal trackFunnel { get; set; }

        protected override void WireUp()
        {
            view.onClose += OnClose;
            RefreshView();
        }

        public override void RefreshView()
        {
            view.titleText = localizationService.GetText("ui_bucks_purchase_tutorial_successful_title");
            // The gift amount is passed into the localized info string and is also shown on its
            // own in the bucks label two lines below.
            view.infoText =  localizationService.GetText("ui_bucks_purchase_tutorial_successful_info", settingsConfig.buyerTutorials.bucksGiftAmount);
            view.rememberText = localizationService.GetText("ui_bucks_purchase_tutorial_successful_remember");
            view.continueText =  localizationService.GetText("ui_bucks_purchase_tutorial_successful_continue");
            view.bucksText = settingsConfig.buyerTutorials.bucksGiftAmount.ToString();
            view.currencyText = uiState.shop.tutorialPriceText;
        }

        protected override void TearDown()
        {
            view.onClose -= OnClose;
        }

        public void OnClose()
        {
            user.progressMarkers.AddToNormal("giftedBucks");
            user.progressMarkers.RemoveFromNormal("startedBucks");
            uiState.worldMap.showBucksTutorial = false;
            // Saving comes after the marker and flag changes so that the saved user includes them.
            saveUser.Dispatch(true);
            trackFunnel.Dispatch(975, "Buyer_tutorial_bucks_end");

            managedViewEvent.Dispatch("!BucksTutorialClose");
        }
    }
}
