/*
 * Store purchases: it requests product info for bundles, buys a bundle or retries, keeps a
 * bundleToPurchase, and returns price strings by id, including an original price computed from a
 * discount.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	public interface IPaymentService
	{
		PaymentServiceStatusChangedSignal paymentServiceStatusChangedSignal { set; }
		PurchaseFinishedSignal purchaseFinishedSignal { set; }
		bool paymentsDisabled { get; }
		bool hasProductDetails { get; }
		ShopBundle bundleToPurchase { get; set; }
		void RequestProductInfo(List<ShopBundle> bundles);
		void Buy(ShopBundle bundle);
		void RetryToBuy();
		string GetPrice(string id);
		string GetOriginalPrice(string id, int discount);
	}
}
