/*
 * Listener told of store initialization or its failure, asked to process a purchase and return
 * Complete or Pending, and told of failures, deferrals and native logs.
 */
namespace Alsanor.Services.InAppPurchase
{
	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller);
		
		void OnInitializedFailed(InitializationFailureReason error);
		
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		
		void OnPurchaseFailed(PurchaseFailedEventArgs e);
		void OnLogNativeMessage(UnityEngine.LogType type, string message);
		void OnPurchaseDeferred(string productId);
	}

}
