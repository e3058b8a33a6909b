/*
 * Receives the final association outcome: an IdentityResult on success, or an IdentityConflict
 * that still needs a decision.
 */
using Alsanor.Lambda.Control.Monad;
using Alsanor.Lambda.Data;

namespace Alsanor.Services.Identity {
    public delegate Unit IdentityResultHandler(Either<IdentityResult, IdentityConflict> result);
}
