using Alsanor.Services.Core.Data;
using Alsanor.Services.Utilities;
using Log = Alsanor.Services.Utilities.Log;

namespace Alsanor.Services.Core.Storage
{
	/// <summary>
	/// Stores an HMAC of the format version and contents, keyed with the given secret, in front of
	/// the contents. An entry whose HMAC does not match, e.g. one edited by hand, loads as null.
	/// </summary>
	public class SbsSignedStorage : ISbsStorage
	{
		private readonly ISbsStorage _storage;
		private readonly string _secret;

		public SbsSignedStorage(ISbsStorage storage, string secret)
		{
			_storage = storage;
			_secret = secret;
		}

		public SbsRichData Load(string name)
		{
			SbsRichData signed = _storage.Load(name);
			if (signed == null)
			{
				return null;
			}
			int lineEnd = signed.Data.IndexOf('\n');
			if (lineEnd < 0)
			{
				Log.Warning("SbsSignedStorage - unsigned entry ignored: " + name);
				return null;
			}
			string contents = signed.Data.Substring(lineEnd + 1);
			if (signed.Data.Substring(0, lineEnd) != Sign(contents, signed.FormatVersion))
			{
				Log.Warning("SbsSignedStorage - signature mismatch, entry ignored: " + name);
				return null;
			}
			return new SbsRichData(contents, signed.FormatVersion);
		}

		public void Save(string name, string contents, int format_version)
		{
			_storage.Save(name, Sign(contents, format_version) + "\n" + contents, format_version);
		}

		public void Save(string name, SbsRichData data)
		{
			Save(name, data.Data, data.FormatVersion);
		}

		public void Delete(string name)
		{
			_storage.Delete(name);
		}

		public bool Exists(string name)
		{
			return _storage.Exists(name);
		}

		private string Sign(string contents, int formatVersion)
		{
			return CryptoUtils.HmacSha256(_secret, formatVersion + ":" + contents);
		}
	}
}
