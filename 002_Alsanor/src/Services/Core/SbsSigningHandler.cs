using Alsanor.Services.Core.Network;
using Alsanor.Services.Utilities;

namespace Alsanor.Services.Core
{
	/// <summary>
	/// Signs a request with an HMAC of its method, path and body, keyed with the device password
	/// and the client's hashing key.
	/// </summary>
	public class SbsSigningHandler
	{
		public void Sign(SbsRequest request, SbsCredentials credentials)
		{
			string text = request.Method + " " + request.Path + "\n" + (request.Body ?? string.Empty);
			request.Signature = CryptoUtils.HmacSha256(credentials.password + SbsCore.HASHING_KEY, text);
		}
	}
}
