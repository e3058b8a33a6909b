using System;
using System.Security.Cryptography;
using System.Text;
using Alsanor.Futurama;

namespace Alsanor.Utils
{
	/// <summary>
	/// PersistentData whose file starts with an HMAC-SHA256 of the JSON on its own line. A file
	/// edited by hand fails the check on Load and is dropped for a new T.
	/// </summary>
	public class SignedPersistentData<T> : PersistentData<T> where T : class, new()
	{
		/// <summary>
		/// The storage key placeholder the game's signed storage uses too; a release build sets a
		/// real one.
		/// </summary>
		private const string SIGNING_KEY = "STORAGE_SECRET_PLACEHOLDER";

		public SignedPersistentData(string path) : base(path)
		{
		}

		protected override string Encode(string json)
		{
			return Sign(json) + "\n" + json;
		}

		protected override T Decode(string content)
		{
			int newline = content.IndexOf('\n');
			if (newline < 0 || content.Substring(0, newline) != Sign(content.Substring(newline + 1)))
			{
				Log.Warning("SIGNED PERSISTENT DATA : SIGNATURE DOES NOT MATCH -> DATA DROPPED");
				return null;
			}
			return base.Decode(content.Substring(newline + 1));
		}

		private static string Sign(string json)
		{
			using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(SIGNING_KEY)))
			{
				return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(json)));
			}
		}
	}
}
