/*
 * Native Android store bridge. Initialize takes the product ids, a companion game object name and
 * a public key, and the other members purchase, consume, refresh, switch logging and read product
 * data or the query state.
 */
namespace Alsanor.Services.InAppPurchase.Stores
{
	public interface IAndroidNativeStore
	{
		void ConsumePurchase(string productId);
		void MakePurchase(string productId);
		void Initialize(string[] productIds, string companionGameObjectName, string publicKey);
		GooglePlayStore.QueryState GetProductQueryState();
		string GetProductData(string productId);
		void SetForceInfoLog(bool status);
		void RefreshProductsAndTransactions();
		void SetRelayLoggingToUnity(bool status);
	}

}
