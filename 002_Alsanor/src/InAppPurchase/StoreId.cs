/*
 * Identifies an app store, with zero reserved for an unknown store.
 */
namespace Alsanor.InAppPurchase
{
    public enum StoreId
    {
        UnknownStore = 0,
        AppleStore = 1,
        GooglePlayStore = 2,
    }
}
