/*
 * Callbacks a store reports through: retrieved products, purchase success, failure or deferral,
 * setup failure, consumed transactions and native log lines.
 */
using System.Collections.Generic;

namespace Alsanor.Services.InAppPurchase
{
	public interface IStoreCallback
	{
		void OnProductsRetrieved(List<Product> products);
		void OnPurchaseFailed(PurchaseFailureDescription desc);
		void OnPurchaseSucceeded(Transaction transaction);
		void OnSetupFailed(InitializationFailureReason reason);
		void OnLogNativeMessage(UnityEngine.LogType type, string message);
		void OnPurchaseDeferred(string productId);
		void OnTransactionConsumed(string productId);
	}

}
