/*
 * Controls the purchase-confirmation popup: it fills in localized texts on wire-up, plays the
 * purchase sound when shown, and on close hands control back to the shop by calling its
 * onPurchaseFinished callback with true.
 */
namespace Alsanor.Futurama
{
    public class PurchaseSuccessfulMediator : ManagedMediator<IPurchaseSuccessfulView>
    {
        [Inject]
        public IUIState uiState { get; set; }

        protected override void WireUp()
        {
            view.onClose += OnClose;
            RefreshView();
        }

        protected override void TearDown()
        {
            view.onClose -= OnClose;
        }

        public override void RefreshView()
        {
            view.titleText = localizationService.GetText("ui_purchase_successful_title");
            view.infoText = localizationService.GetText("ui_purchase_successful_info");
            view.continueButtonText = localizationService.GetText("button_continue");
        }

        protected override void OnShow()
        {
            base.OnShow();

            audioService.Play(AudioId.BuyCurrency);
        }

        private void OnClose()
        {
            IfAcceptingInput(() =>
            {
                audioService.Play(AudioId.NegativeButton);
                // The shop callback is optional; without one, closing only plays the button sound.
                if(uiState.shop.onPurchaseFinished != null)
                {
                    uiState.shop.onPurchaseFinished(true);
                }
            });
        }

        protected override void OnBackButtonPressed()
        {
            // Back goes through the same path as the close button, so it passes the input check
            // here and again inside OnClose.
            IfAcceptingInput(OnClose);
        }

    }
}
