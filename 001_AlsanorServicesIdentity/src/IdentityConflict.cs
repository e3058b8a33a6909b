/*
 * Caller-facing view of an IdentityConflictWithContinuation. It exposes the conflict details and
 * turns the caller's choice of passport into the boolean decision the continuation expects. The
 * continuation's result is then handed to ContinueAssociations, which IdentityService sets so that
 * the outcome goes back to the game handler.
 */
using System;
using Alsanor.Lambda.Control.Concurrent;
using Alsanor.Lambda.Control.Monad;
using Alsanor.Lambda.Data;

namespace Alsanor.Services.Identity {
    public sealed class IdentityConflict {
        private readonly IdentityConflictWithContinuation _identityConflictWithContinuation;

        public IdentityConflict(IdentityConflictWithContinuation identityConflictWithContinuation,
            Func<Either<IdentityResult, IdentityConflictWithContinuation>, Unit> continueAssociations)
        {
            ContinueAssociations = continueAssociations;
            _identityConflictWithContinuation = identityConflictWithContinuation;
        }

        /// <summary>
        /// Settable, so the forwarding target can be replaced after construction; it receives every
        /// result produced through ContinueWithAsync.
        /// </summary>
        public Func<Either<IdentityResult, IdentityConflictWithContinuation>, Unit> ContinueAssociations { get; set; }

        public ConflictType ConflictType => _identityConflictWithContinuation.ConflictType;

        public Maybe<Passport> CurrentPassport => _identityConflictWithContinuation.CurrentPassport;

        public Passport NewPassport => _identityConflictWithContinuation.NewPassport;

        public Maybe<string> NewStateId => _identityConflictWithContinuation.NewStateId;

        public Unit ContinueWith(Passport passport)
        {
            // Starts the resumed association without waiting for it, so the Unit is returned
            // before ContinueAssociations runs.
            Async.Start(ContinueWithAsync(passport));
            return Unit.Default;
        }

        public Async<Unit> ContinueWithAsync(Passport passport)
        {
            // Passport does not override Equals, so the decision is true only when the very
            // NewPassport instance is passed back; any other passport, even one with equal fields,
            // counts as declining it.
            var decision = NewPassport.Equals(passport);
            var result = _identityConflictWithContinuation.ContinueWithDecision(decision);
            return Async.Map(result,
                finalResult => ContinueAssociations(finalResult));
        }
     }
}
