/*
 * Asynchronously associates primary and secondary identities with a PassBook. Each call yields
 * either a final IdentityResult or a conflict that carries a continuation; IdentityService calls
 * the primary association first and runs secondary associations only after it succeeds.
 */
using Alsanor.Lambda.Control.Concurrent;
using Alsanor.Lambda.Control.Monad;

namespace Alsanor.Services.Identity {
    public interface IStateProvider {
        Async<Either<IdentityResult, IdentityConflictWithContinuation>> AssociatePrimaryIdentity(PassBook passbook, Identity identity);
        Async<Either<IdentityResult, IdentityConflictWithContinuation>> AssociateSecondaryIdentity(PassBook passbook, Identity identity);
    }
}
