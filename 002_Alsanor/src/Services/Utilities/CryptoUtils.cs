using System.Security.Cryptography;
using System.Text;

namespace Alsanor.Services.Utilities
{
	/// <summary>
	/// Hashes as lowercase hex digits, used for A/B buckets, signed files and request signatures.
	/// </summary>
	public static class CryptoUtils
	{
		/// <summary>
		/// The 32 hex digits of the MD5 of the UTF-8 text.
		/// </summary>
		public static char[] GetMD5Chars(string text)
		{
			using (MD5 md5 = MD5.Create())
			{
				return ToHex(md5.ComputeHash(Encoding.UTF8.GetBytes(text))).ToCharArray();
			}
		}

		/// <summary>
		/// '0'-'9' give 0-9, 'a'-'f' and 'A'-'F' give 10-15.
		/// </summary>
		public static int HexCharToHexInt(char c)
		{
			if (c >= '0' && c <= '9')
			{
				return c - '0';
			}
			return char.ToLowerInvariant(c) - 'a' + 10;
		}

		public static string HmacSha256(string key, string text)
		{
			using (HMACSHA256 hmac = new HMACSHA256(Encoding.UTF8.GetBytes(key ?? string.Empty)))
			{
				return ToHex(hmac.ComputeHash(Encoding.UTF8.GetBytes(text)));
			}
		}

		private static string ToHex(byte[] bytes)
		{
			StringBuilder builder = new StringBuilder(bytes.Length * 2);
			foreach (byte b in bytes)
			{
				builder.Append(b.ToString("x2"));
			}
			return builder.ToString();
		}
	}
}
