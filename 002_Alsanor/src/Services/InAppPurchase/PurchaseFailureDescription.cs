namespace Alsanor.Services.InAppPurchase
{
	/// <summary>
	/// A failed purchase as a store reports it to IStoreCallback: the product id, why, and the
	/// store's message.
	/// </summary>
	public class PurchaseFailureDescription
	{
		public string productId;
		public PurchaseFailureReason reason;
		public string message;
	}

}
