/*
 * Keeps the purchase in progress screen waiting for the purchase finished signal, listening from
 * WireUp until TearDown, and turns the result into the next screen event.
 */
namespace Alsanor.Futurama
{
    public class PurchaseInProgressMediator : ManagedMediator<IPurchaseInProgressView>
    {
        [Inject]
        public PurchaseFinishedSignal purchaseFinished { get; set; }

        [Inject]
        public IAchievementsService achievementsService { get; set; }

        [Inject]
        public ILoadingScreenService loadingScreenService { get; set; }
        
        [Inject]
        public IUIState uiState { get; set; }

        protected override void WireUp()
        {
            purchaseFinished.AddListener(OnPurchaseFinished);
        }

        protected override void TearDown()
        {
            purchaseFinished.RemoveListener(OnPurchaseFinished);
        }

        public override void RefreshView()
        {
            view.infoText = localizationService.GetText("ui_purchase_in_progress_info");
        }

        private void OnPurchaseFinished(PaymentService.PurchaseResult result, string productId)
        {
            // Results that arrive while this screen is not active are ignored.
            if (_viewState != UIFlow.ViewState.Active)
            {
                return;
            }

            var eventName = "Cancel";
            switch (result)
            {
                // Success and Failed each raise a screen event suffixed with the result's name,
                // and Success also unlocks the achievement. Every other result goes back to the
                // world map.
                case PaymentService.PurchaseResult.Success:
                    achievementsService.Unlock("FINISH_PURCHASE_ACHIEVEMENT_ID");
                    eventName = "Success";
                    managedViewEvent.Dispatch(_screenId + "!" + eventName);
                    break;
                case PaymentService.PurchaseResult.Failed:
                    eventName = "Failure";
                    managedViewEvent.Dispatch(_screenId + "!" + eventName);
                    break;
                default:
                    // Once the loading screen calls back, the UI is cleared, the world map state
                    // is reset and the world map is shown, in that order.
                    var eventSignal = managedViewEvent;
                    loadingScreenService.StartLoading(() =>
                    {
                        eventSignal.Dispatch("!Clear");
                        uiState.worldMap.Reset();
                        eventSignal.Dispatch("!ShowWorldMap");
                    });
                    break;
            }
        }
    }
}
