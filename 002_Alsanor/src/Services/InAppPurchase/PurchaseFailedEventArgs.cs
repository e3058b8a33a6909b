namespace Alsanor.Services.InAppPurchase
{
	/// <summary>
	/// A purchase that did not go through: the product, why, and the store's message.
	/// </summary>
	public class PurchaseFailedEventArgs
	{
		public Product purchasedProduct { get; private set; }
		public PurchaseFailureReason reason { get; private set; }
		public string message { get; private set; }

		public PurchaseFailedEventArgs(Product purchasedProduct, PurchaseFailureReason reason, string message)
		{
			this.purchasedProduct = purchasedProduct;
			this.reason = reason;
			this.message = message;
		}
	}

}
