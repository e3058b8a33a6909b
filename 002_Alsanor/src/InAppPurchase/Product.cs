/*
 * Plain data for one store product; GooglePlayStore sets priceAmount to priceAmountMicros divided
 * by one million.
 */
namespace Alsanor.Services.InAppPurchase
{
    public class Product
    {
        public string productId;
        public string title;
        public string description;
        public float priceAmount;
        public int priceAmountMicros;
        public string currencyCode;
        public string priceText; // Localized price text (e.g. “$1.00”)
    }
}
