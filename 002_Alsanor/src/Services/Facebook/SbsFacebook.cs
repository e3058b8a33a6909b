using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Foundation.Json;
using Alsanor.Services.Core;
using Alsanor.Services.Core.Exceptions;
using Alsanor.Services.Core.Network;
using Alsanor.Services.Extensions;
using Promise = Alsanor.Promises.Promise;

namespace Alsanor.Services.Facebook
{
    /// <summary>
    /// <para>This class handles facebook.</para>
    /// <para>For it to work it requires a facebook app id registered on sbs.</para>
    /// </summary>
    [Obsolete("Please use IdentityService", false)]
    public class SbsFacebook
    {
        private SbsCore _core;

        public SbsFacebook( SbsCore core )
        {
            _core = core;
        }

        /// <summary>
        /// <para> Associates a facebook Id with a user.
        /// If the user specified through credentials exists already,
        /// it is converted into the user the facebook id belongs to.</para>
        /// </summary>
        /// <param name="facebookId">A facebook id, received from Facebook Android SDK</param>
        /// <returns>True if the user is converted, false otherwise</returns>
        public virtual bool AssociateWithFacebookId( string facebookId )
        {
            bool success = false;

            SbsRequest request = CreateFacebookLoginRequest( facebookId );
            SbsResponse response = _core.Networking.SendRequest( request );
            List<string> userIds = GetAssociatedFacebookIdsFromResponse( facebookId, response );

            // The first user id returned becomes the current user, and the credentials are
            // persisted right away.
            if ( userIds != null && userIds.Count > 0 )
            {
                _core.Credentials.user_id = userIds[ 0 ];
                _core.Credentials.facebook_id = facebookId;
                _core.CredentialsStorage.SaveCredentials( _core.Credentials );
                success = true;
            }

            return success;
        }

        public virtual Promises.Promise<bool> AssociateWithFacebookIdAsync( string facebookId )
        {
            return Promise.WithAction( () => AssociateWithFacebookId( facebookId ) );
        }

        /// <summary>
        /// Status 428 or 412 means the id belongs to other users, whose ids come in "user_ids"; 200
        /// or 204 keeps the current user; any other status returns null.
        /// </summary>
        private List<string> GetAssociatedFacebookIdsFromResponse( string facebookId, SbsResponse response )
        {
            List<string> userIds = null;

            if ( response.StatusCode.In( 428, 412 ) )
            {
                IDictionary<string, JSONNode> json = response.ParseBody();
                IEnumerable jsonArray = json[ "user_ids" ] as IEnumerable;
                userIds = new List<string>();
                foreach ( object id in jsonArray )
                {
                    userIds.Add( id.ToString() );
                }

                // persist etag for potential later reattempted login for merge
                SbsRequest request = CreateFacebookLoginRequest( facebookId );
                // Only the concrete SbsNetworking can persist tags; with other implementations
                // this step is skipped.
                SbsNetworking networking = _core.Networking as SbsNetworking;
                if ( networking != null )
                {
                    networking.PersistEtag( request.Path, response );
                }
            }
            else if ( response.StatusCode.In( 200, 204 ) )
            {
                userIds = new List<string>();
                userIds.Add( _core.Credentials.user_id );
            }

            return userIds;
        }

        private SbsRequest CreateFacebookLoginRequest( string facebookId )
        {
            SbsRequest request = new SbsRequest();
            request.Method = HttpMethod.PUT;
            request.Path = string.Format( "/social/facebook/{0}", facebookId );
            request.UseSignature = true;
            return request;
        }
    }
}
