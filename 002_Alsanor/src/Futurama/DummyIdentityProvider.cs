/*
 * An identity provider with the fixed id "game_center" that does no sign-in of its own.
 * `Authenticate` hands back whatever identity the last `SetPassport` call built.
 */
using Alsanor.Lambda.Control.Monad;
using Alsanor.Lambda.Data.Immutable;
using Alsanor.Services.Identity;

namespace Alsanor.Futurama
{
	public class DummyIdentityProvider : IIdentityProvider
	{
		private Identity _identity;

		public string Id
		{
			get
			{
				return "game_center";
			}
		}

		public void SetPassport(string userId, string userName)
		{
			this._identity = new Identity
			{
				IdentityProvider = this,
				Passport = new Passport
				{
					UserId = userId,
					UserName = userName,
					ProviderId = this.Id
				}
			};
		}

		public void Authenticate(AuthenticationResultHandler resultHandler)
		{
			// The handler is called at once with the stored identity, which is null if
			// `SetPassport` was never called.
			resultHandler(Maybe.Return<Identity>(this._identity));
		}
	}
}
