using Alsanor.Foundation.Json;
using Alsanor.Services.Core.Data;

namespace Alsanor.Services.KeyValueStore
{
	/// <summary>
	/// Bucket data of another user; Dictionary parses Data as it is now, e.g. after a migration.
	/// </summary>
	public class SbsKeyValueStoreData : ISbsData
	{
		public string Data { get; set; }
		public int FormatVersion { get; set; }

		public JSONNode Dictionary
		{
			get { return JSON.Deserialize(Data); }
		}
	}
}
