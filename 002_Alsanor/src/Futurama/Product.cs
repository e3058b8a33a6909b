/*
 * Describes one store product read from JSON: its store id, the amount it grants plus any extra
 * amount, its US dollar price, a minimum spend, a popular flag, and a type that defaults to
 * Currency.
 */
using Alsanor.Foundation.Json;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
    public class Product : IUpdateable
    {
        public enum Type
        {
            Currency,
            StarterPack,
            Offer,
            DailyBucks
        }

        private const string AMOUNT_GAINED_KEY = "amountGained";
        private const string PRODUCT_IDENTIFIER_KEY = "productIdentifier";
        private const string PRICE_US_DOLLARS_KEY = "priceUSDollars";
        private const string EXTRA_AMOUNT = "extraAmount";
        private const string POPULAR_CHOICE = "popular";
        private const string MINIMUM_AMOUNT_SPENT_USD = "minimumAmountSpentUSD";
        private const string TYPE_KEY = "type";

        public int amountGained
        {
            get;
            set;
        }

        public string productIdentifier
        {
            get;
            set;
        }

        public float priceUSDollars
        {
            get;
            set;
        }

        public float minimumAmountSpentUSD
        {
            get;
            set;
        }

        public int extraAmount
        {
            get;
            set;
        }

        public bool popularChoice
        {
            get;
            set;
        }

        public Type type
        {
            get;
            set;
        }

        public Product ()
        {
        }

        public void Update (JSONNode data)
        {
            // Every field is overwritten on each call. A node without a type key is parsed from
            // "Currency", so entries that name no type count as currency products.
            amountGained = data.GetInt (AMOUNT_GAINED_KEY);
            productIdentifier = data.GetString (PRODUCT_IDENTIFIER_KEY);
            priceUSDollars = data.GetFloat (PRICE_US_DOLLARS_KEY);
            minimumAmountSpentUSD = data.GetFloat (MINIMUM_AMOUNT_SPENT_USD);
            extraAmount = data.GetInt (EXTRA_AMOUNT);
            popularChoice = data.GetBoolean (POPULAR_CHOICE);
            type = data.GetString (TYPE_KEY, "Currency").ParseEnum<Type> ();
        }
    }
}
