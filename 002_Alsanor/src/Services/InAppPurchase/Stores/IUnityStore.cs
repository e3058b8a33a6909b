/*
 * Unity-facing store: initialized with a callback, it retrieves products, purchases with a
 * payload, finishes transactions and refreshes.
 */
namespace Alsanor.Services.InAppPurchase.Stores
{
	public interface IUnityStore
	{
		void FinishTransaction(string productId);
		void Purchase(string productId, string developerPayload);
		void RetrieveProducts(string[] products);
		void Initialize(IStoreCallback callback);
		void RefreshProductsAndTransactions();
	}

}
