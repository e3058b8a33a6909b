/*
 * Guards against one account running on two devices by storing this device's id in the "_session"
 * key-value bucket. CheckSession reads the bucket: a missing record is claimed, an empty record
 * counts as the same session, a matching id passes and a different id fails. On the first check a
 * different id is taken over instead. Aborting drops the bucket's cached ETag before invoking the
 * caller's abort handler.
 */
using System;
using Alsanor.DeviceInfo;
using Alsanor.Foundation.Json;
using Alsanor.Services.Core;
using Alsanor.Services.Core.Data;
using Alsanor.Services.Core.Exceptions;
using Alsanor.Services.KeyValueStore;

namespace Alsanor.Services.Session
{
    public class SbsSessionService : ISbsSessionService
    {
        public const int SESSION_CHECK_TIMEOUT = 2;

        /// <summary>
        /// Doubled braces are literal in string.Format; the id "abc" yields {"sessionId":"abc"}.
        /// </summary>
        public const string SESSION_DATA_TEMPLATE = "{{\"sessionId\":\"{0}\"}}";
        public const string SESSION_DATA_BUCKET = "_session";
        public const string SESSION_DATA_ID = "sessionId";

        protected SbsCore core;
        protected string sessionId;
        protected SbsSessionAbortedEvent sessionAbortedCallback;
        protected SbsSessionNoConnectionEvent sessionNoConnectionCallback;

        public SbsSessionService( SbsCore core )
        {
            this.core = core;
            sessionId = DeviceId.uniqueIdentifier;
        }

        /// <summary>
        /// Both handlers are required. They are added with +=, so calling Setup again adds more
        /// handlers and each one is invoked.
        /// </summary>
        public void Setup( SbsSessionAbortedEvent sessionAborted, SbsSessionNoConnectionEvent sessionNoConnection )
        {
            if ( sessionAborted == null )
            {
                throw new Exception( "Please provide a SessionAbortedCallback!" );
            }

            if ( sessionNoConnection == null )
            {
                throw new Exception( "Please provide a SbsSessionNoConnectionEvent!" );
            }

            this.sessionAbortedCallback += sessionAborted;
            this.sessionNoConnectionCallback += sessionNoConnection;
        }

        public virtual void StopNoConnectionSession()
        {
            sessionNoConnectionCallback.Invoke();
        }

        public virtual void AbortSession()
        {
            ResetSessionData();
            sessionAbortedCallback.Invoke();
        }

        public virtual bool CheckSession( bool firstCheck )
        {
            ISbsData sessionData = ReadSessionData();
            return ReadingSessionDataSuccessful( sessionData, firstCheck );
        }

        public virtual Promises.Promise<bool> CheckSessionAsync( bool firstCheck )
        {
            return Promises.Promise.WithAction( () => { return CheckSession( firstCheck ); } );
        }

        /// <summary>
        /// Example: with "A" stored and "B" on this device, a first check writes "B" and returns
        /// the write result, while a later check returns false and the behaviour aborts.
        /// </summary>
        private bool ReadingSessionDataSuccessful( ISbsData sessionData, bool firstCheck )
        {
            if ( IsFirstSession( sessionData ) )
                return UpdateSessionData();

            if ( IsSameSession( sessionData ) )
                return true;

            bool sessionOK = ResolveSubsequentSession( sessionData );

            if ( firstCheck && !sessionOK )
                return UpdateSessionData();

            return sessionOK;
        }

        private bool ResolveSubsequentSession( ISbsData sessionData )
        {
            // Assumes the stored JSON is an object with a sessionId field.
            JSONObject sessionDataNode = JSON.Deserialize( sessionData.Data ).AsDictionary();
            return IsSessionOK( sessionDataNode[ SESSION_DATA_ID ].AsString() );
        }

        private bool IsFirstSession( ISbsData sessionData )
        {
            return sessionData == null;
        }

        private bool IsSameSession( ISbsData sessionData )
        {
            return sessionData.Data == null || sessionData.Data == string.Empty;
        }

        private bool IsSessionOK( string newId )
        {
            return sessionId == newId;
        }

        /// <summary>
        /// Removes and saves the cached ETag for the path "/_session/&lt;user id&gt;", for example
        /// "/_session/42" for user 42. Skipped when core or its ETag store is null.
        /// </summary>
        private void ResetSessionData()
        {
            if ( core != null && core.ETags != null )
            {
                core.ETags.RemoveEtag( string.Format( "/{0}/{1}", SESSION_DATA_BUCKET, core.Credentials.user_id ) );
                core.ETags.Save();
            }
        }

        protected virtual ISbsData ReadSessionData()
        {
            return SBS.KeyValueStore.ReadFromBucket( SESSION_DATA_BUCKET, null, SESSION_CHECK_TIMEOUT );
        }

        /// <summary>
        /// Clears the cached ETag before writing this device's id. The merge handler always returns
        /// the local data, so on conflict this device's id is kept.
        /// </summary>
        protected virtual bool UpdateSessionData()
        {
            ResetSessionData();

            string data = string.Format( SESSION_DATA_TEMPLATE, sessionId );

            return SBS.KeyValueStore.WriteJsonToBucket( SESSION_DATA_BUCKET, data, 1,
                                                        ( ISbsData myData, ISbsData serverData ) => myData );
        }
    }
}
