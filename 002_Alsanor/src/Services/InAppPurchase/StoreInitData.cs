namespace Alsanor.Services.InAppPurchase
{
	/// <summary>
	/// What a store needs for Setup: the product ids to load, and the settings of its own store
	/// (the Apple user name, the Google Play public key); a store reads only its own setting.
	/// </summary>
	public class StoreInitData
	{
		public string[] productIds;
		public string appUserName;
		public string publicKey;
	}

}
