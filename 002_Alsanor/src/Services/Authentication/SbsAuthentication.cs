using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Services.Core;
using Alsanor.Services.Core.Network;

namespace Alsanor.Services.Authentication
{
	/// <summary>
	/// Logs the device in with its credentials. The first login creates a user, whose id is then
	/// kept with the credentials.
	/// </summary>
	public class SbsAuthentication
	{
		private readonly SbsCore _core;

		public SbsAuthentication(SbsCore core)
		{
			_core = core;
		}

		/// <summary>
		/// True once the backend accepted the credentials. A request that gets no answer throws
		/// SbsNetworkingRequestFailedException.
		/// </summary>
		public bool Authenticate(int timeoutSeconds)
		{
			SbsCredentials credentials = _core.Credentials;
			SbsRequest request = new SbsRequest
			{
				Method = HttpMethod.POST,
				Path = "/auth",
				UseSignature = true,
				Body = JSON.Serialize(new Dictionary<string, object>
				{
					{ "sbs_id", credentials.sbs_id },
					{ "device_id", credentials.device_id },
					{ "password", credentials.password },
					{ "user_id", credentials.user_id }
				})
			};
			SbsResponse response = _core.Networking.SendRequest(request);
			if (response.StatusCode != 200)
			{
				return false;
			}
			_core.UpdateUserId(JSON.Deserialize(response.Body).GetString("user_id", null));
			return _core.AreCredentialsSet();
		}

		public Promises.Promise<bool> AuthenticateAsync(int timeoutSeconds)
		{
			return Promises.Promise.WithAction(() => Authenticate(timeoutSeconds));
		}

		public UserContext GetUserContext()
		{
			return new UserContext { user_id = _core.Credentials.user_id, device_id = _core.Credentials.device_id };
		}
	}
}
