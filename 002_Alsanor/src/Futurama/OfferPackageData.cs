/*
 * Describes a purchasable package read from JSON: a package id, a product id, a discount and a
 * list of content items. Each item has a type and an amount, plus a subtype for boosts and cards.
 * Update rebuilds the item list from the node's content collection.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
    public class OfferPackageData : IUpdateable
    {
        public enum ItemTypeId
        {
            None,
            Currency,
            Boost,
            UnlimitedLives,
            Card,
        }

        private const string KEY_ID = "id";
        private const string KEY_PRODUCT_ID = "productId";
        private const string KEY_DISCOUNT = "discount";
        private const string KEY_CONTENT = "content";

        public string id
        {
            get;
            set;
        }

        public string productId
        {
            get;
            set;
        }

        public int discount
        {
            get;
            set;
        }

        public List<Item> items
        {
            get;
            set;
        }

        public OfferPackageData ()
        {
            items = new List<Item> ();
        }

        /// <summary>
        /// items must exist before Update runs, because Update clears it before refilling it.
        /// </summary>
        public OfferPackageData (JSONNode data)
        {
            items = new List<Item> ();

            Update (data);
        }

        public void Update (JSONNode data)
        {
            id = data.GetString (KEY_ID);
            productId = data.GetString (KEY_PRODUCT_ID);
            discount = data.GetInt (KEY_DISCOUNT);
            // Clearing first means a second Update replaces the items instead of adding to them.
            items.Clear ();
            foreach (JSONNode item in data.GetCollection (KEY_CONTENT)) {
                items.Add (new Item (item));
            }
        }

        public class Item
        {
            private const string KEY_TYPE = "type";
            private const string KEY_SUBTYPE = "subtype";
            private const string KEY_AMOUNT = "amount";
            public Item (JSONNode data)
            {
                // The subtype is read only for Boost and Card. For every other type the subtype
                // key is ignored, and boostType and cardTier stay at their enums' default values.
                itemType = data.GetString (KEY_TYPE).ParseEnum<ItemTypeId> ();
                if (itemType == ItemTypeId.Boost) {
                    boostType = data.GetString (KEY_SUBTYPE).ParseEnum<BoostType> ();
                } else if (itemType == ItemTypeId.Card) {
                    cardTier = data.GetString (KEY_SUBTYPE).ParseEnum<Collection.Card.Tier> ();
                }
                amount = data.GetInt (KEY_AMOUNT);
            }

            public ItemTypeId itemType
            {
                get;
                set;
            }

            public int amount
            {
                get;
                set;
            }

            public BoostType boostType
            {
                get;
                set;
            }

            public Collection.Card.Tier cardTier
            {
                get;
                set;
            }
        }
    }
}
