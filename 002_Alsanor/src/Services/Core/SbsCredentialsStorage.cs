/*
 * Turns SbsCredentials into a JSON object of five string fields, saved under one fixed name, and
 * rebuilds them on load. Whenever the given storage returns null for that name, the credentials
 * load as null.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Services.Core.Data;
using Alsanor.Services.Core.Storage;

namespace Alsanor.Services.Core
{
	/// <summary>
	/// Keeps the credentials as one JSON entry in the given (signed) storage.
	/// </summary>
	public class SbsCredentialsStorage
	{
		public const string STORAGE_NAME = "Alsanor.Services.Credentials.json";

		private readonly ISbsStorage _storage;

		public SbsCredentialsStorage(ISbsStorage storage)
		{
			_storage = storage;
		}

		public void SaveCredentials(SbsCredentials credentials)
		{
			Dictionary<string, object> fields = new Dictionary<string, object>
			{
				{ "sbs_id", credentials.sbs_id },
				{ "device_id", credentials.device_id },
				{ "password", credentials.password },
				{ "user_id", credentials.user_id },
				{ "facebook_id", credentials.facebook_id }
			};
			// Format version 1 is written; LoadCredentials does not check it.
			_storage.Save(STORAGE_NAME, JSON.Serialize(fields), 1);
		}

		/// <summary>
		/// Null when nothing valid is stored.
		/// </summary>
		public SbsCredentials LoadCredentials()
		{
			SbsRichData data = _storage.Load(STORAGE_NAME);
			if (data == null)
			{
				return null;
			}
			JSONNode node = JSON.Deserialize(data.Data);
			// The fresh random device id and password made by this constructor are passed as the
			// fallbacks for GetString below.
			SbsCredentials credentials = new SbsCredentials(node.GetString("sbs_id", null));
			credentials.device_id = node.GetString("device_id", credentials.device_id);
			credentials.password = node.GetString("password", credentials.password);
			// Unlike the ids above, these fall back to null, the state before first
			// authentication.
			credentials.user_id = node.GetString("user_id", null);
			credentials.facebook_id = node.GetString("facebook_id", null);
			return credentials;
		}
	}
}
