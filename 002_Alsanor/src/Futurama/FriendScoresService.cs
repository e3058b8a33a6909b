/*
 * Fetches stored user data for a list of Facebook ids from the SBS key value store. The result
 * goes back through a callback. Awake finds the SbsCoreService on the same GameObject, and Start
 * resolves the store through the virtual Initialize. GetScores therefore relies on Start having
 * run. Callers must handle a null result, which they get both when not authenticated and when the
 * read fails.
 */
using System;
using System.Collections.Generic;

using Alsanor.Services.KeyValueStores.UserData;

using UnityEngine;

using Promises;

using Alsanor.Services.KeyValueStore;

namespace Alsanor.Futurama
{
    public class FriendScoresService : MonoBehaviour
    {
        private SbsCoreService _sbsCoreService;
        private SbsKeyValueStore _keyValueStore;

        private void Awake()
        {
            _sbsCoreService = GetComponent<SbsCoreService>();
        }

        private void Start()
        {
            Initialize();
        }

        /// <summary>
        /// Virtual, so a subclass can supply a different store.
        /// </summary>
        protected virtual void Initialize()
        {
            _keyValueStore = Alsanor.Services.SBS.KeyValueStore;
        }

        public void GetScores(List<string> facebookIds, Action<List<SbsKeyValueStoreFbData>> callback)
        {
            if (SbsAuthenticated())
            {
                // Reads the "userData" bucket for the given ids; success and error handlers are
                // queued onto the main thread.
                _keyValueStore.ReadFromBucketWithFacebookIdsAsync("userData", facebookIds)
                    .QueueOnMainThread((List<SbsKeyValueStoreFbData> result) =>
                    {
                        callback(result);
                    },
                        error =>
                        {

                        Log.Info("FRIENDS SCORE SERVICE : REQUEST FAILED WITH EXCEPTION " + error.Message);
                        // A failure is reported the same way as "not authenticated": a null list.
                        callback(null);
                    },
                        null);
            }
            else
            {
                callback(null);
            }
        }

        private bool SbsAuthenticated()
        {
            // False when there is no SbsCoreService component or it has not reached the
            // Authenticated state.
            return _sbsCoreService != null && _sbsCoreService.state == AuthState.Authenticated;
        }
    }
}
