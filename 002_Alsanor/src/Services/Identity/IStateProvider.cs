/*
 * Links a passbook to a primary or a secondary identity and returns either an IdentityResult or a
 * conflict with a continuation.
 */
namespace Alsanor.Services.Identity
{
	public interface IStateProvider
	{
		Alsanor.Lambda.Control.Monad.Either<IdentityResult, IdentityConflictWithContinuation> AssociatePrimaryIdentity(PassBook passbook, Identity identity);
		Alsanor.Lambda.Control.Monad.Either<IdentityResult, IdentityConflictWithContinuation> AssociateSecondaryIdentity(PassBook passbook, Identity identity);
	}

}
