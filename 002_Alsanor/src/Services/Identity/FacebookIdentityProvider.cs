using Alsanor.Lambda.Control.Monad;

namespace Alsanor.Services.Identity
{
	/// <summary>
	/// The Facebook user the game has logged in, as set by setFacebookUser; none before that.
	/// </summary>
	public class FacebookIdentityProvider : IIdentityProvider
	{
		private Identity _identity;

		public string Id
		{
			get { return "facebook"; }
		}

		/// <summary>
		/// A null userId forgets the user.
		/// </summary>
		public void setFacebookUser(string userId, string userName, string accessToken)
		{
			_identity = userId == null ? null : new Identity
			{
				AuthToken = accessToken,
				IdentityProvider = this,
				Passport = new Passport { UserId = userId, UserName = userName, ProviderId = Id }
			};
		}

		public void Authenticate(AuthenticationResultHandler resultHandler)
		{
			resultHandler(_identity != null ? Maybe.Just(_identity) : Maybe.Nothing<Identity>());
		}
	}
}
