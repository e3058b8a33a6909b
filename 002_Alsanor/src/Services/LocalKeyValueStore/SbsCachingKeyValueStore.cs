using System.IO;
using Alsanor.Foundation.Json;
using Alsanor.Services.Core;
using Alsanor.Services.Core.Data;
using Alsanor.Services.Core.Storage;
using Alsanor.Services.KeyValueStore;
using Alsanor.Services.Utilities;
using static Alsanor.ThreadSafe.Unity3D;
using Promise = Alsanor.Promises.Promise;

namespace Alsanor.Services.LocalKeyValueStore
{
    /// <summary>
    /// Keeps one local JSON file per bucket and syncs it with the remote key-value store.
    /// </summary>
    public class SbsCachingKeyValueStore
    {
        private const string DATA_DIRECTORY = "kvstr";
        private ISbsStorage _storage;
        private ISbsKeyValueStore _keyValueStore;
        private readonly string _dataDirectory;

        public SbsCachingKeyValueStore( ISbsStorage storage,
                                        ISbsKeyValueStore keyValueStore,
                                        string dataDirectory = DATA_DIRECTORY )
        {
            _storage = storage;
            _keyValueStore = keyValueStore;
            _dataDirectory = dataDirectory;
        }

        /// <summary>
        /// Default wiring uses signed file storage and the global SBS key-value store.
        /// </summary>
        public SbsCachingKeyValueStore() : this( new SbsSignedStorage( new SbsFileStorage(), "STORAGE_SECRET_PLACEHOLDER" ),
                                                 SBS.KeyValueStore )
        {
        }

        public void Save( string bucketName, string jsonData, int formatVersion )
        {
            _storage.Save( this.GetStorageFilename( bucketName ), jsonData, formatVersion );
        }

        /// <summary>
        /// Will return the records from the local file system for a given bucket name.
        /// If there is no data, a null will be returned.
        /// </summary>
        public ISbsData Load( string bucketName )
        {
            return _storage.Load( this.GetStorageFilename( bucketName ) );
        }

        /// <summary>
        /// Syncs the bucket with the server.
        /// Local changes are send to the server and the local bucket is updates with the users new authority data.
        /// Local data is only updated if the network request is successful.
        /// </summary>
        /// <returns>A Promise of Sync result</returns>
        /// <seealso cref="SbsMergeHandler"/>
        public Promises.Promise<bool> Sync( string bucketName, SbsMergeHandler mergeHandler )
        {
            // Load returns null when the bucket has no local file, and Sync then throws on
            // localData.Data, so save the bucket before syncing.
            SbsRichData localData = _storage.Load( this.GetStorageFilename( bucketName ) );
            // Copied into locals so the merge callback, which runs later, uses these values.
            ISbsStorage storage_ = _storage;
            string filename = this.GetStorageFilename( bucketName );
            return _keyValueStore.WriteJsonToBucketAsync( bucketName,
                                                          localData.Data,
                                                          localData.FormatVersion,
                                                          ( ISbsData myData, ISbsData serverData ) =>
                                                          {
                                                              // The merge result is written locally before being
                                                              // returned, so the local file matches what is sent
                                                              // back to the store.
                                                              ISbsData newLocalData =
                                                                  mergeHandler.Invoke( myData, serverData );
                                                              storage_.Save( filename,
                                                                             newLocalData.Data,
                                                                             newLocalData.FormatVersion );
                                                              return newLocalData;
                                                          } );
        }

        public string GetStorageFilename( string bucketName )
        {
            string bucketDataDirectoryPath = _dataDirectory;
            
            // Whenever PersistentDataPath is set it replaces the configured directory; the
            // directory is used only when that path is null. For example, bucket "scores" becomes
            // "<persistent path>/scores.json".
            bucketDataDirectoryPath = Paths.PersistentDataPath ?? _dataDirectory;

            return Path.Combine( bucketDataDirectoryPath, string.Format( "{0}.json", bucketName ) );
        }
    }
}
