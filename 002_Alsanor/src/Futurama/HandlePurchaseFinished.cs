/*
 * Completes a store purchase. On PurchaseResult.Success it dispatches buyBundle with the id of
 * paymentService.bundleToPurchase, saves and logs productId. The pending bundle is cleared for
 * every result, whether or not the purchase succeeded.
 */
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class HandlePurchaseFinished : Command
	{
		const string CURRENCY = "currency";

		[Inject] public PaymentService.PurchaseResult result { get; set; }
		[Inject] public string productId { get; set; }

		[Inject] public IOffers offers { get; set; }
		[Inject] public IPricing pricing { get; set; }
		[Inject] public IUser user { get; set; }
		[Inject] public BeginUnlimitedLivesSignal beginUnlimitedLives { get; set; }
		[Inject] public ICollections collections { get; set; }
		[Inject] public SaveUserSignal saveUser { get; set; }
		[Inject] public BuyBundleSignal buyBundle { get; set; }
		[Inject] public IShop shop { get; set; }
		[Inject] public IPaymentService paymentService { get; set; }

		public override void Execute()
		{
			if (result == PaymentService.PurchaseResult.Success)
			{
				ShopBundle shopBundle = paymentService.bundleToPurchase;
				// The bundle granted comes from the payment service's pending bundle; productId is
				// used only in the log.
				buyBundle.Dispatch(shopBundle.id);
				saveUser.Dispatch(false);
				Log.Info("PURCHASE COMPLETE " + productId);
			}

			paymentService.bundleToPurchase = null;
		}
	}
}
