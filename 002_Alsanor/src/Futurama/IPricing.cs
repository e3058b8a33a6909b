/*
 * Updateable pricing contract exposing fixed prices, the product catalog, lookups by product type
 * and product id, indexed package getters, starter pack config and daily bucks flags.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public interface IPricing : IUpdateable
    {
        int climberContinuePrice { get; }
        int initialAmountCurrency { get; }
        int livesRefillPrice { get; }

        /// <summary>
        /// products is a read-only IList, while GetProductsOfType and productInfos hand out List
        /// instances.
        /// </summary>
        IList<Product> products { get; }

        List<Product> GetProductsOfType(Product.Type type);

        List<PaymentService.ProductInfo> productInfos { get; }

        PostGamePackage GetPostGamePackage(int index);
        Product GetCurrencyPackage(string productId);
        PostGamePackage GetExtraHealthPackage(int index);

        StarterPackConfig starterPack { get; }

        bool dailyBucksEnabled { get; }
        bool dailyBucksEnabledForPayers { get; }
    }
}
