/*
 * Callback that receives either an identity result or an identity conflict.
 */
using Alsanor.Lambda.Control.Monad;

namespace Alsanor.Services.Identity
{
	public delegate void IdentityResultHandler(Either<IdentityResult, IdentityConflict> result);

}
