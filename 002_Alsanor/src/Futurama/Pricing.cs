/*
 * Holds shop pricing read from a JSON config: a few integer prices, the currency products,
 * post-game and extra-health packages, the starter pack and the daily bucks flags. The constructor
 * sets defaults and Update overwrites them from the node. Products and the two package lists are
 * emptied and refilled in place, so callers holding those lists see the new entries. The getters
 * look up packages by position and products by id or type.
 */
using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
    public class Pricing : IUpdateable, IPricing
    {
        /// <summary>
        /// Both lists are filled only by Update, and the package getters index into them directly.
        /// </summary>
        private IList<PostGamePackage> _extraHealthPackages = new List<PostGamePackage> ();
        private IList<PostGamePackage> _postGamePackages = new List<PostGamePackage> ();

        private const string KEY_INITIAL_CURRENCY_AMOUNT = "initialAmountCurrencyAndroid";
        private const string KEY_CLIMBER_CONTINUE_PRICE = "climberContinuePrice";
        private const string KEY_POST_GAME_PACKAGES = "postGamePackages";
        private const string KEY_LIVES_REFILL_PRICE = "livesRefillPrice";
        private const string KEY_EXTRA_HEALTH_PACKAGE = "extraHealthPackage";
        private const string KEY_STARTER_PACK = "starterPack";
        private const string KEY_DAILY_BUCKS_PACK = "dailyBucksPack";
        private const string KEY_PRODUCTS = "productsAndroid";

        public Pricing ()
        {
            // Defaults in force until Update supplies config values; Update later reads the three
            // integer prices with these values as fallbacks.
            climberContinuePrice = 10;
            initialAmountCurrency = 50;
            products = new List<Product> ();
            livesRefillPrice = 5;

            starterPack = new StarterPackConfig ();
            dailyBucksEnabled = false;
            dailyBucksEnabledForPayers = false;
        }

        public int climberContinuePrice
        {
            get;
            private set;
        }

        public int initialAmountCurrency
        {
            get;
            private set;
        }

        public IList<Product> products
        {
            get;
            private set;
        }

        public int livesRefillPrice
        {
            get;
            private set;
        }

        public StarterPackConfig starterPack
        {
            get;
            private set;
        }

        public bool dailyBucksEnabled
        {
            get;
            private set;
        }

        public bool dailyBucksEnabledForPayers
        {
            get;
            private set;
        }

        public List<PaymentService.ProductInfo> productInfos
        {
            get
            {
                // Builds a new list on every read, one entry per product in the same order,
                // copying the id, the amount gained and the US dollar price.
                var result = new List<PaymentService.ProductInfo> ();
                int size = products.Count;
                for (int i = 0; i < size; i++) {
                    var product = products [i];
                    result.Add (new PaymentService.ProductInfo {
                        id = product.productIdentifier,
                        amount = product.amountGained,
                        priceUSDollars = product.priceUSDollars
                    });
                }
                return result;
            }
        }

        /// <summary>
        /// Scans all products in config order and keeps those of the given type; the result is an
        /// empty list when none match.
        /// </summary>
        public List<Product> GetProductsOfType (Product.Type type)
        {
            var list = new List<Product> ();
            foreach (var product in products) {
                if (product.type == type) {
                    list.Add (product);
                }
            }
            return list;
        }

        public PostGamePackage GetPostGamePackage (int index)
        {
            // Positions past the end are clamped to the last package, so with three packages index
            // 5 returns the third. With an empty list the index becomes -1, which the list indexer
            // rejects.
            index = Math.Min (index, _postGamePackages.Count - 1);
            return _postGamePackages [index];
        }

        public PostGamePackage GetExtraHealthPackage (int index)
        {
            index = Math.Min (index, _extraHealthPackages.Count - 1);
            return _extraHealthPackages [index];
        }

        /// <summary>
        /// Returns the first product whose identifier matches, or null when none does.
        /// </summary>
        public Product GetCurrencyPackage (string productId)
        {
            Product package = null;
            int size = products.Count;
            for (int i = 0; i < size; i++) {
                var product = products [i];
                if (product.productIdentifier == productId) {
                    package = product;
                    break;
                }
            }
            return package;
        }

        public void Update (JSONNode data)
        {
            // Each integer is read with its current value passed as the fallback.
            climberContinuePrice = data.GetInt (KEY_CLIMBER_CONTINUE_PRICE, climberContinuePrice);
            initialAmountCurrency = data.GetInt (KEY_INITIAL_CURRENCY_AMOUNT, initialAmountCurrency);
            livesRefillPrice = data.GetInt (KEY_LIVES_REFILL_PRICE, livesRefillPrice);

            UpdateHardCurrencyPackages (data.GetCollection (KEY_PRODUCTS));
            InitPostGamePackages (data.GetCollection (KEY_POST_GAME_PACKAGES));
            InitExtraHealthPackage (data.GetCollection (KEY_EXTRA_HEALTH_PACKAGE));

            // Without a starter pack node the previous starter pack settings are kept, and the
            // same holds for the daily bucks flags below.
            var starterPackData = data.GetNode (KEY_STARTER_PACK);
            if (starterPackData != null) {
                starterPack.Update (starterPackData);
            }

            var dailyBucksPackData = data.GetNode (KEY_DAILY_BUCKS_PACK);
            if (dailyBucksPackData != null) {
                dailyBucksEnabled = dailyBucksPackData.GetBoolean ("enabled");
                dailyBucksEnabledForPayers = dailyBucksPackData.GetBoolean ("enabledForPayers");
            }
        }

        private void UpdateHardCurrencyPackages (IList<JSONNode> collection)
        {
            products.Clear ();
            int size = collection.Count;
            for (int i = 0; i < size; i++) {
                var data = collection [i];
                var product = new Product ();
                product.Update (data);
                products.Add (product);
            }
        }

        private void InitPostGamePackages (IList<JSONNode> list)
        {
            _postGamePackages.Clear ();
            foreach (JSONNode node in list) {
                var postGamePackage = new PostGamePackage ();
                postGamePackage.Update (node);
                _postGamePackages.Add (postGamePackage);
            }
        }

        /// <summary>
        /// Extra health entries use the same package type and parsing as post-game packages.
        /// </summary>
        private void InitExtraHealthPackage (IList<JSONNode> list)
        {
            _extraHealthPackages.Clear ();
            foreach (JSONNode node in list) {
                var postGamePackage = new PostGamePackage ();
                postGamePackage.Update (node);
                _extraHealthPackages.Add (postGamePackage);
            }
        }
    }
}
