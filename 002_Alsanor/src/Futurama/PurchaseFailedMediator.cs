/*
 * Shows the purchase-failed popup with localized texts and handles its two actions. Retry closes
 * this screen, announces a payment start and asks the payment service to retry the purchase.
 * Close, or the back button, reports failure through the shop's pending purchase-finished
 * callback.
 */
namespace Alsanor.Futurama
{
    using PXML;

    public class PurchaseFailedMediator : ManagedMediator<IPurchaseFailedView>
    {
		[Inject]
		public IPaymentService payment {get; set;}

		[Inject]
		public IUIState uiState { get; set; }

		protected override void WireUp ()
		{
			view.onRetry += OnRetry;
			view.onClose += OnClose;

			RefreshView();
		}

		protected override void TearDown()
		{
			view.onRetry -= OnRetry;
			view.onClose -= OnClose;
		}

		public override void RefreshView()
		{
			view.titleText = localizationService.GetText("ui_purchase_failed_title");
			view.infoText = localizationService.GetText("ui_purchase_failed_info");
			view.retryButtonText = localizationService.GetText("button_retry");
		}

		private void OnRetry()
		{
			IfAcceptingInput(() =>
			{
				// The close event is prefixed with this screen's id so that only this popup
				// closes. That happens before the payment start is announced and the retry begins.
				managedViewEvent.Dispatch(string.Format("{0}!Close", _screenId));
				managedViewEvent.Dispatch("!PaymentStarted");

				payment.RetryToBuy();
			});
		}

		private void OnClose()
		{
			IfAcceptingInput(() =>
			{
				audioService.Play(AudioId.NegativeButton, CharacterId.Default, -1, 0f, 0f);

				// The callback stays unset if no purchase assigned one. When it is set, passing
				// false lets its owner finish the flow, such as the offer screen updating offers
				// and returning to the map.
				if (uiState.shop.onPurchaseFinished != null)
				{
					uiState.shop.onPurchaseFinished(false);
				}
			});
		}

		protected override void OnBackButtonPressed()
		{
			// The back button reuses the close path.
			IfAcceptingInput(OnClose);
		}
    }
}
