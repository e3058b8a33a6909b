/*
 * Outcomes of an identity check, from having no primary identity to the identity being verified or
 * changed.
 */
namespace Alsanor.Services.Identity
{
	public enum IdentityResult : int
	{
		NoPrimaryIdentity = 0,
		IdentityUnverified = 1,
		IdentityVerified = 2,
		IdentityVerifiedFirstTime = 3,
		IdentityChanged = 4,
		IdentityChangedToNew = 5,
		IdentityChangedFromNone = 6,
	}

}
