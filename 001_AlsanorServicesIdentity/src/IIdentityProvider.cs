/*
 * Contract for an identity source: an Id plus an authentication call that reports its outcome
 * through a callback.
 */
using Alsanor.Lambda.Data;

namespace Alsanor.Services.Identity {
    public interface IIdentityProvider {
        string Id { get; }
        Unit Authenticate(AuthenticationResultHandler resultHandler);
    }
}
