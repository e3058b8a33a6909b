/*
 * Apple store product details, with the price held both as a float and as text.
 */
namespace Alsanor.Services.InAppPurchase.Stores
{
	public struct AppleProduct
	{
		public string productId;
		public string title;
		public string description;
		public float priceAmount;
		public string currencyCode;
		public string priceText;
	}

}
