/*
 * Runs the identity flow. It authenticates the primary provider, then each secondary provider one
 * after another, and then associates the primary identity with a locally persisted PassBook
 * through the state provider. On success the secondary identities are associated in parallel, with
 * the passbook saved before and after. The outcome, or a conflict wrapped in IdentityConflict,
 * goes to MakeGameHandleIdentityResult. The passbook is loaded once in the constructor and shared
 * by every later call.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using Alsanor.Lambda.Control.Concurrent;
using Alsanor.Lambda.Control.Monad;
using Alsanor.Lambda.Data;

namespace Alsanor.Services.Identity {
    public class IdentityService {
        private readonly IStateProvider stateProvider;
        private readonly PassBook passbook;

        public IdentityService(IStateProvider sP, PrimaryIdentityProvider primaryIdentityProvider,
            List<IIdentityProvider> secondaryIdentityProviders,
            IdentityResultHandler makeGameHandleIdentityResult, string passbookDirectory)
        {
            PrimaryIdentityProvider = primaryIdentityProvider;
            SecondaryIdentityProviders = secondaryIdentityProviders;
            MakeGameHandleIdentityResult = makeGameHandleIdentityResult;
            PassbookDirectory = passbookDirectory;
            stateProvider = sP;
            // Blocks the constructor until the file is read; a missing or unparsable file yields
            // an empty passbook.
            passbook = PassBook.LoadPassbook(PassbookDirectory).RunSynchronously();

        }

        private PrimaryIdentityProvider PrimaryIdentityProvider { get; set; }

        private List<IIdentityProvider> SecondaryIdentityProviders { get; set; }

        public IdentityResultHandler MakeGameHandleIdentityResult { get; set; }

        private string PassbookDirectory { get; set; }

        public string PrimaryIdentityProviderId => PrimaryIdentityProvider.Id;

        public Unit ValidateIdentities() {
            PrimaryIdentityProvider.Authenticate(result => {
                // A failed primary authentication does not stop the flow: null is passed on as the
                // primary identity.
                ReduceIdentityProviders(SecondaryIdentityProviders, result.ValueOr(null),
                    new List<Identity>());
            });

            return Unit.Default;
        }

        /// <summary>
        /// Authenticates one provider per callback, so the next provider is asked only after the
        /// previous one has answered. Failed authentications are skipped and successful ones
        /// accumulate in validatedIdentities. For providers A and B: A answers, B is asked, B
        /// answers, and the empty remainder then triggers AssociateIdentities.
        /// </summary>
        Unit ReduceIdentityProviders(IEnumerable<IIdentityProvider> providers, Identity primaryIdentity,
            List<Identity> validatedIdentities)
        {
            if (providers.Count() == 0) {
                AssociateIdentities(primaryIdentity, validatedIdentities);
                return Unit.Default;
            }

            providers.First().Authenticate(result => {
                result.Map(r => {
                    validatedIdentities.Add(r);
                    return Unit.Default;
                });

                // If a provider never invokes its callback, the recursion stops here and
                // association never starts.
                ReduceIdentityProviders(providers.Skip(1), primaryIdentity, validatedIdentities);
            });

            return Unit.Default;
        }

        public Unit AssociateIdentities(Identity primaryIdentity,
            List<Identity> secondaryIdentitites) {
            Async.Start(AssociateIdentitiesAsync(primaryIdentity, secondaryIdentitites));
            return Unit.Default;
        }

        public Async<Unit> AssociateIdentitiesAsync(Identity primaryIdentity,
            List<Identity> secondaryIdentitites) {
            var associationResult = stateProvider.AssociatePrimaryIdentity(passbook, primaryIdentity);
            return Async.Map(associationResult, _ => {
                    PassBook.SavePassbook(passbook, PassbookDirectory);
                    // HandleAssociationResult blocks until the secondary associations finish, so
                    // the handler is called only after them.
                    MakeGameHandleIdentityResult(HandleAssociationResult(_, secondaryIdentitites));
                    return Unit.Default;
                }
            );
        }

        /// <summary>
        /// On success, saves the passbook, associates every secondary identity in parallel, saves
        /// again and waits for all of it; the secondary results are not inspected. On conflict,
        /// wraps it so that resolving it reruns this method on the resumed result, so a success
        /// reached after a resolution still triggers the secondary associations.
        /// </summary>
        private Either<IdentityResult, IdentityConflict> HandleAssociationResult(
            Either<IdentityResult, IdentityConflictWithContinuation> associationResult,
            List<Identity> secondaryIdentitites)
        {
            if (associationResult.IsSuccess()) {
                PassBook.SavePassbook(passbook, PassbookDirectory).Then(
                        Async.Parallel(
                            ImmutableList.CreateRange(secondaryIdentitites.AsEnumerable()).Select(
                                identity => stateProvider.AssociateSecondaryIdentity(passbook, identity))))
                    .Then(PassBook.SavePassbook(passbook, PassbookDirectory))
                    .RunSynchronously();
            }


            // Success maps to success; a conflict maps to failure carrying the wrapped
            // IdentityConflict.
            return associationResult.From(Either.Success<IdentityResult, IdentityConflict>,
                b => Either.Failure<IdentityResult, IdentityConflict>(new IdentityConflict(b, continuation => {

                    MakeGameHandleIdentityResult(HandleAssociationResult(continuation, secondaryIdentitites));
                    return Unit.Default;
                })));
        }
    }
}
