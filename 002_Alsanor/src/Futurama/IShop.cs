/*
 * Updateable shop config: bundles and item lists keyed by string, a default tab, a tab bar flag,
 * daily bucks config and bundle, and a bundle lookup by product id.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
    public interface IShop : IUpdateable
    {
        string defaultTab { get; }
        bool tabBarDisabled { get; }
        Dictionary<string, ShopBundle> shopBundles { get; }
        Dictionary<string, List<ShopItem>> shopItems { get; }

        ShopBundle.Reward dailyBucksConfig { get; }
        ShopBundle dailyBucksBundle { get; }

        ShopBundle GetBundleByProductId(string productId);
    }
}
