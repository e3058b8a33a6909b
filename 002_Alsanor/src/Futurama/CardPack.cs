/*
 * Reads a card pack from a JSON node at construction: an id (empty when missing), a price, and an
 * ordered list of card tiers with one tier per content entry. Repeated tiers are kept as separate
 * entries.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
    public class CardPack
    {
        private const string ID_KEY = "id";
        private const string PRICE_KEY = "price";
        private const string CONTENT_KEY = "content";

        public CardPack(JSONNode node)
        {
            id = node.GetString(ID_KEY, string.Empty);
            price = node.GetInt(PRICE_KEY);
            content = new List<Collection.Card.Tier>();
            foreach (var cardTierString in node.GetCollection(CONTENT_KEY))
            {
                content.Add(EnumUtils.ParseEnum<Collection.Card.Tier>(cardTierString.AsString()));
            }
        }

        public string id { get; set; }

        public int price { get; set; }

        public List<Collection.Card.Tier> content { get; set; }
    }
}
