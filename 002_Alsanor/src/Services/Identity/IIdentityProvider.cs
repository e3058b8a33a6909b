/*
 * Identity source with an Id that reports its authentication result through a callback.
 */
namespace Alsanor.Services.Identity
{
	public interface IIdentityProvider
	{
		System.String Id { get; }
		void Authenticate(AuthenticationResultHandler resultHandler);
	}

}
