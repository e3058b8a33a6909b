using Alsanor.Lambda.Control.Monad;

namespace Alsanor.Services.Identity
{
	/// <summary>
	/// The Google Play games sign-in, through the platform's local user. Silent only reports a user
	/// who is signed in already, without showing the sign-in.
	/// </summary>
	public class GooglePlayIdentityProvider : IIdentityProvider
	{
		public bool Silent { get; set; }

		public string Id
		{
			get { return "google_play"; }
		}

		public void Authenticate(AuthenticationResultHandler resultHandler)
		{
			if (UnityEngine.Social.localUser.authenticated || Silent)
			{
				resultHandler(CurrentIdentity());
				return;
			}
			UnityEngine.Social.localUser.Authenticate(success => resultHandler(CurrentIdentity()));
		}

		private Maybe<Identity> CurrentIdentity()
		{
			var user = UnityEngine.Social.localUser;
			if (!user.authenticated)
			{
				return Maybe.Nothing<Identity>();
			}
			return Maybe.Just(new Identity
			{
				IdentityProvider = this,
				Passport = new Passport { UserId = user.id, UserName = user.userName, ProviderId = Id }
			});
		}
	}
}
