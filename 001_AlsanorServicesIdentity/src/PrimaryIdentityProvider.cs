/*
 * Wraps another provider to mark it as the primary one for IdentityService. Id and Authenticate
 * pass straight through to the wrapped provider, so its behaviour is unchanged.
 */
using Alsanor.Lambda.Data;

namespace Alsanor.Services.Identity {
    public class PrimaryIdentityProvider : IIdentityProvider {
        private readonly IIdentityProvider _identityProvider;

        public PrimaryIdentityProvider(IIdentityProvider identityProvider) {
            _identityProvider = identityProvider;
        }

        public string Id => _identityProvider.Id;

        public void Authenticate(AuthenticationResultHandler resultHandler) => 
            _identityProvider.Authenticate(resultHandler);
     }
}
