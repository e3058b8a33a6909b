using System;
using System.Security.Cryptography;
using System.Text;

namespace Alsanor.DeviceInfo
{
	/// <summary>
	/// An id that stays the same for this device and user: 16 hex digits of a hash of the machine
	/// and user names, so nothing has to be stored.
	/// </summary>
	public static class DeviceId
	{
		private static string _uniqueIdentifier;

		public static string uniqueIdentifier
		{
			get
			{
				if (_uniqueIdentifier == null)
				{
					byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
					_uniqueIdentifier = Convert.ToHexString(hash, 0, 8).ToLowerInvariant();
				}
				return _uniqueIdentifier;
			}
		}
	}
}
