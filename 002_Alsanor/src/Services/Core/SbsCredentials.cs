using System;

namespace Alsanor.Services.Core
{
	/// <summary>
	/// Who this device is to the backend. A new device gets a random device id and password; the
	/// user id comes from the first successful authentication.
	/// </summary>
	public class SbsCredentials
	{
		public string sbs_id;
		public string device_id;
		public string password;
		public string user_id;
		public string facebook_id;

		public SbsCredentials(string sbsId)
		{
			sbs_id = sbsId;
			device_id = Guid.NewGuid().ToString("N");
			password = Guid.NewGuid().ToString("N");
		}
	}
}
