/*
 * Adds a Send extension to ISbsNetworking that wraps the SendRequest call for the given request in
 * an Async<SbsResponse>.
 */
using Alsanor.Lambda.Control.Concurrent;
using Alsanor.Services.Core.Network;

namespace Alsanor.CoreServices.Identity
{
    public static class Networking
    {
        public static Async<SbsResponse> Send( this ISbsNetworking networking, SbsRequest request )
        {
            return new Async<SbsResponse>( () => networking.SendRequest(request));
        }
    }
}
