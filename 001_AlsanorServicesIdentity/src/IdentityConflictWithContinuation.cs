/*
 * Data a state provider returns when an association conflicts: the conflict kind, the current and
 * new passports, an optional new state id, and a function that resumes the association from a
 * yes/no decision. The fields are internal, so code outside the assembly reaches them only through
 * IdentityConflict.
 */
using System;
using Alsanor.Lambda.Control.Concurrent;
using Alsanor.Lambda.Control.Monad;

namespace Alsanor.Services.Identity {
    public sealed class IdentityConflictWithContinuation {
        internal readonly ConflictType ConflictType;
        /// <summary>
        /// The resumed association can itself return another conflict, so conflicts may chain one
        /// after another.
        /// </summary>
        internal readonly Func<bool, Async<Either<IdentityResult, IdentityConflictWithContinuation>>> ContinueWithDecision;
        internal readonly Maybe<Passport> CurrentPassport;
        internal readonly Passport NewPassport;
        internal readonly Maybe<string> NewStateId;

        public IdentityConflictWithContinuation
        (ConflictType conflictType, Func<bool, Async<Either<IdentityResult, IdentityConflictWithContinuation>>> continueWithDecision,
            Maybe<Passport> currentPassport, Passport newPassport, Maybe<string> newStateId)
        {
            ConflictType = conflictType;
            ContinueWithDecision = continueWithDecision;
            CurrentPassport = currentPassport;
            NewPassport = newPassport;
            NewStateId = newStateId;
        }
    }
}
