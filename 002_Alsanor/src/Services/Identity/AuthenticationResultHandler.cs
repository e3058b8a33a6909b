/*
 * Receives an authentication outcome wrapped in Maybe, which may hold no Identity.
 */
namespace Alsanor.Services.Identity
{
	public delegate void AuthenticationResultHandler(Alsanor.Lambda.Control.Monad.Maybe<Identity> identity);

}
