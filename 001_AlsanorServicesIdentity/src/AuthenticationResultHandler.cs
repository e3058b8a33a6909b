/*
 * Callback type that receives an authentication outcome as an optional Identity, with Nothing when
 * no identity was produced.
 */
using Alsanor.Lambda.Control.Monad;
using Alsanor.Lambda.Data;

namespace Alsanor.Services.Identity
{
    public delegate Unit AuthenticationResultHandler(Maybe<Identity> identity);
}
