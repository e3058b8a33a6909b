/*
 * Final outcomes an association can report when no conflict needs resolving.
 */
namespace Alsanor.Services.Identity {
    public enum IdentityResult {
        NoPrimaryIdentity,
        IdentityUnverified,
        IdentityVerified,
        IdentityChanged,
        IdentityChangedToNew,
        IdentityChangedFromNone
    }
}
