/*
 * Describes one purchasable currency bundle; Update fills every field from a JSON node, using a
 * default for any key that is absent.
 */
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
    public class CurrencyPackage:IUpdateable
    {
        private const string AMOUNT_GAINED_KEY = "amountGained";
        private const string PRODUCT_IDENTIFIER_KEY = "productIdentifier";
        private const string ICON_ID_KEY = "iconId";
        private const string PRICE_US_DOLLARS_KEY = "priceUSDollars";
        private const string EXTRA_AMOUNT = "extraAmount";
        /// <summary>
        /// The JSON key is "popular", and it is read into popularChoice.
        /// </summary>
        private const string POPULAR_CHOICE = "popular";

        public int amountGained{get;set;}
        public string productIdentifier{get;set;}
        public float priceUSDollars{get;set;}
        public int extraAmount{get;set;}
        public bool popularChoice {get;set;}

        public void Update(JSONNode data)
        {
            // Each call overwrites all five fields, so {"amountGained":100,"extraAmount":20} gives
            // amountGained 100 and extraAmount 20, and it also resets priceUSDollars to 0,
            // productIdentifier to null and popularChoice to false.
            amountGained = data.GetInt(AMOUNT_GAINED_KEY, 0);
            productIdentifier = data.GetString(PRODUCT_IDENTIFIER_KEY, null);
            priceUSDollars = data.GetFloat(PRICE_US_DOLLARS_KEY, 0);
            extraAmount = data.GetInt(EXTRA_AMOUNT, 0);
            popularChoice = data.GetBoolean(POPULAR_CHOICE, false);
        }

    }
}
