/*
 * Keeps a path-to-ETag map guarded by one lock and persists it as JSON through the given storage
 * under STORAGE_NAME. Load replaces the map with the stored copy, or empties and saves it when
 * nothing is stored. Save must be called for Set or Remove changes to outlive the process.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Services.Core.Data;
using Alsanor.Services.Core.Storage;
using Alsanor.Services.Extensions;

namespace Alsanor.Services.Core
{
    public class SbsEtags
    {
        public const string STORAGE_NAME = "Alsanor.Services.ETags.json";

        private ISbsStorage _storage;
        private Dictionary<string, string> _eTags = new Dictionary<string, string>();
        private object _etagLock = new object();

        public SbsEtags( ISbsStorage storage )
        {
            Assert.That( storage != null, "SbsEtags constructor - storage cannot be null" );
            _storage = storage;
        }

        /// <summary>
        /// Returns null for a path with no stored ETag.
        /// </summary>
        public string GetEtagForPath( string path )
        {
            lock ( _etagLock )
            {
                if ( _eTags.ContainsKey( path ) ) return _eTags[ path ];
                return null;
            }
        }

        public void SetEtagForPath( string path, string eTag )
        {
            lock ( _etagLock )
            {
                _eTags[ path ] = eTag;
            }
        }

        public void RemoveEtag(string path)
        {
            lock ( _etagLock )
            {
                if ( _eTags.ContainsKey(path))
                {
                    _eTags.Remove( path );
                }
            }
        }

        public void Save()
        {
            lock ( _etagLock )
            {
                _storage.Save( STORAGE_NAME, JSON.Serialize( _eTags ), 1 );
            }
        }

        public void Load()
        {
            lock ( _etagLock )
            {
                SbsRichData data = _storage.Load( STORAGE_NAME );
                if ( data != null )
                {
                    // The whole map is replaced, so entries set before Load are lost.
                    _eTags = JSON.Deserialize<Dictionary<string, string>>( data.Data );
                }
                else
                {
                    Clear();
                }
            }
        }

        public void Delete()
        {
            lock ( _etagLock )
            {
                _storage.Delete( STORAGE_NAME );
                Clear();
            }
        }
        
        /// <summary>
        /// Runs only while the lock is held; Save takes the same lock again, which works because C#
        /// locks are re-entrant on the same thread.
        /// </summary>
        private void Clear()
        {
            _eTags = new Dictionary<string, string>();
            Save();
        }
    }
}
