namespace Alsanor.Services.KeyValueStore
{
	/// <summary>
	/// One friend's bucket, found by the Facebook id linked to the friend's user.
	/// </summary>
	public class SbsKeyValueStoreFbData
	{
		public string fb_id;
		public SbsKeyValueStoreData data;
	}
}
