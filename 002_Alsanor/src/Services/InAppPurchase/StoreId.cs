/*
 * Which store is in use; UnknownStore, at 0, is the default value.
 */
namespace Alsanor.Services.InAppPurchase
{
	public enum StoreId : int
	{
		UnknownStore = 0,
		AppleStore = 1,
		GooglePlayStore = 2,
	}

}
