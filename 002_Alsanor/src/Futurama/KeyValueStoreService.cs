/*
 * Keeps one JSON document per subclass in signed local storage and syncs it with a server bucket.
 * Subclasses supply fileName, bucketName, formatVersion, a merge handler and migrations, and the
 * base class reads them on every call. Initialize, run from Start, builds the signed storage and
 * fetches the key-value store client, so disk and network calls need Start to have run. Stored or
 * conflicting server data goes through Migrate before it is parsed or merged. A successful sync
 * publishes data, eTag and state through UpdateComplete while holding dataLock.
 */
namespace Alsanor.Futurama
{
    using System.Collections.Generic;
    using Alsanor.Foundation.Json;
    using Alsanor.Services.Core.Storage;
    using Alsanor.Services.KeyValueStore;
    using UnityEngine;
    using Alsanor.Services.Core.Data;
    using Alsanor.Services.Core.Exceptions;
    using Promises;

    public class KeyValueStoreService : MonoBehaviour, IAsyncService, IKeyValueStore
    {
        /// <summary>
        /// Key handed to SbsSignedStorage for signing and checking the local file.
        /// </summary>
        private const string HASHING_KEY = "HASHING_KEY_PLACEHOLDER";

        private SbsCoreService _sbsCoreService;
        private SbsSignedStorage _signedStorage;
        private SbsKeyValueStore _keyValueStore;
        /// <summary>
        /// Exposed through dataLock so readers of data can synchronise with the sync callback,
        /// which replaces data while holding it.
        /// </summary>
        private object _dataLock = new object();

        public ServiceState state { get; set; }
        public JSONNode data { get; private set; }
        public string eTag { get; private set; }

        public object dataLock { get { return _dataLock; } }

        protected virtual int formatVersion { get { return -1; } } // 0 would be the logical value for this. Since we use -1 as a signifier for everything around here, this will be the exception
        protected virtual string fileName { get { return null; } }
        protected virtual string bucketName { get { return null; } }
        protected virtual IMergeHandler mergeHandler { get { return null; } } // returns the conflict resolving rules for this instance
        /// <summary>
        /// Subclasses fill this list, and Migrate applies it in list order.
        /// </summary>
        protected IList<IMigration> _migrations = new List<IMigration>();
        

        /// <summary>
        /// Requires an SbsCoreService on the same GameObject; if it is missing, the authentication
        /// check in SynchronizeWithNetwork throws on a null reference.
        /// </summary>
        private void Awake()
        {
            _sbsCoreService = GetComponent<SbsCoreService>();
        }

        private void Start()
        {
            Initialize();
        }

        protected virtual void Initialize()
        {
            _keyValueStore = Alsanor.Services.SBS.KeyValueStore;
            Alsanor.ThreadSafe.Unity3D.Init();
            _signedStorage = new SbsSignedStorage(new SbsBasePathStorage(Utils.StoragePaths.SecureStoragePath, new SbsFileStorage()), HASHING_KEY);

        }

        /// <summary>
        /// Returns null when Load yields nothing. Otherwise the raw stored data is migrated in
        /// place before parsing, so the result already has the migrated layout.
        /// </summary>
        public JSONNode LoadFromDisk()
        {
            JSONNode serverData = null;
            var data = _signedStorage.Load(fileName);
            if (data != null)
            {
                Migrate(data);
                serverData = JSON.Deserialize(data.Data);
            }

            Log.Info("KVSTORE : DATA LOADED FROM DISK " + fileName);

            return serverData;
        }

        /// <summary>
        /// Stamps the file with the current formatVersion, so a later load only runs migrations
        /// newer than that.
        /// </summary>
        public void WriteToDisk(JSONNode data)
        {
            _signedStorage.Save(fileName, JSON.Serialize(data), formatVersion);
            Log.Info("KVSTORE : DATA SAVED TO DISK " + fileName);
        }

        /// <summary>
        /// Does nothing unless the core service is authenticated. The store calls
        /// HandleDataConflict when it must merge with the server copy, and both outcomes are
        /// handled on the main thread.
        /// </summary>
        public void SynchronizeWithNetwork(JSONNode newData, string etagIn = null)
        {
            if (_sbsCoreService.state == AuthState.Authenticated)
            {
                Log.Info("KVSTORE : TRY TO SYNCHRONIZED WITH SERVER, BUCKET = " + bucketName);
                state = ServiceState.WaitingForServer;

                _keyValueStore.WriteJsonToBucketAsync(bucketName, JSON.Serialize(newData), formatVersion, HandleDataConflict, etagIn)
                    .QueueOnMainThread(
                        result =>
                        {
                            // Only leaves WaitingForServer; any other state set in the meantime is
                            // kept.
                            if (state == ServiceState.WaitingForServer)
                            {
                                state = ServiceState.Idle;
                            }

                            Log.Assert(result.MergedSbsData != null ? result.Success : true, "KVSTORE: IF MERGED DATA AVAILABLE RESULT SHOULD BE SUCCESFUL", string.Empty);

                            if (result.Success)
                            {
                                lock (dataLock)
                                {
                                    var serverData = result.MergedSbsData != null ? JSON.Deserialize(result.MergedSbsData.Data) : null;
                                    // A server merge means local data is not yet what the server
                                    // holds, so new data is available; without a merge only the eTag is new.
                                    var newServerState = result.MergedSbsData != null ? ServiceState.NewDataAvailable : ServiceState.NewETagAvailable;
                                    // Without a merge, serverData is null, so data becomes null
                                    // while eTag gets the new value.
                                    UpdateComplete(serverData, result.ETag, newServerState);
                                }
                            }

                            Log.Info("KVSTORE : SYNCHRONIZED WITH SERVER BUCKET = " + bucketName + ", STATE = " + state);
                        },
                        error =>
                        {
                            state = ServiceState.Idle;

                            Log.Info("KVSTORE : FAILED TO WRITE DATA TO BUCKET = " + bucketName);

                            // Plain networking failures are logged only at info level; any other
                            // exception also logs its stack trace and an error.
                            if (error.GetType() != typeof(SbsNetworkingRequestFailedException))
                            {
                                Log.Info("KVSTORE : ERROR STACK TRACE " + error.StackTrace);
                                Log.Error("KVSTORE : WRITING FAILED WITH EXCEPTION " + error.Message, string.Empty);
                            }
                        }
                    );
            }
        }

        /// <summary>
        /// Runs while dataLock is held, so overrides see and set the new snapshot atomically with
        /// respect to other holders of the lock.
        /// </summary>
        protected virtual void UpdateComplete(JSONNode newData, string newETag, ServiceState newState)
        {
            data = newData;
            eTag = newETag;
            state = newState;
        }

        /// <summary>
        /// The server copy is first brought up to date by the same migrations, then combined with
        /// the local copy by mergeHandler. Subclasses that can hit conflicts must override
        /// mergeHandler, since the default is null.
        /// </summary>
        private ISbsData HandleDataConflict(ISbsData myData, ISbsData serverData)
        {
            Log.InfoFormat("KVSTORE : MERGING BUCKET DATA FOR BUCKET {0}: {1} / {2}", bucketName, myData.Data, serverData.Data);
            Migrate(serverData);
            var merged = mergeHandler.HandleMerge(myData, serverData);
            Log.InfoFormat("KVSTORE : MERGED DATA FOR BUCKET {0}: {1}", bucketName, merged.Data);
            return merged;
        }

        /// <summary>
        /// FormatVersion is read as stored and never changed by this loop. For example, data at
        /// version 2 with migrations 2, 4 and 5 gets 4 and then 5.
        /// </summary>
        public void Migrate(ISbsData sbsData)
        {
            foreach (var migration in _migrations)
            {
                if (sbsData.FormatVersion < migration.version)
                {
                    migration.Migrate(sbsData);
                }
            }
        }
    }
}
