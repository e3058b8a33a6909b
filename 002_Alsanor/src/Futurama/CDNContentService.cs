/*
 * Queues the directory names given to Init and hands them to the CDNService, keeping at most two
 * syncing at once, then polls the active ones every 20 seconds to free their slots. Init must run
 * before Update or the count properties, because it sets the directory array they read. When
 * enabled, Init starts a coroutine that waits the initial delay, arms the poll timer and turns
 * Update on. The pending and active lists are the shared state, and CheckShouldContinue turns the
 * service off once both are empty.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Synchronizes the asset bundles in the CDN storage (special directory in S3 Bucket on AWS)
	/// with a local mirror stored in the application's persistent data path.
	/// The directories of the source repo to synchronize are controlled from the build server configuration portal.
	/// </summary>
	[RequireComponent(typeof(CDNService))]
	public class CDNContentService : MonoBehaviour, ICDNContentService
	{
        private const int AMOUNT_DIRECTORIES_TO_SYNC_SIMULTANEOUSLY = 2;
        private const float UPDATE_SYNC_INTERVAL = 20f;

		private string[] _cdnDirectories;
		private List<string> _directoriesPending = new List<string>();
		private readonly List<string> _directoriesActive = new List<string>();
		private CDNService _cdnService;
		private bool _isEnabled;
        private float _currentWaitingTimeToSync;
		

		public CDNContentService()
		{
		}

		public bool isEnabled
		{
			get
			{
				return _isEnabled;
			}
			set
			{
				_isEnabled = value;
			}
		}		
		
		public int directoriesCount
		{
			get
			{
				return _cdnDirectories.Length;
			}
		}
		
		/// <summary>
		/// Asks the CDNService about every directory on each read, so the cost grows with the
		/// directory count.
		/// </summary>
		public int syncedDirectoriesCount
		{
			get 
			{
				int count = 0;
				foreach (string dir in _cdnDirectories)
				{
					if(_cdnService.GetDirectoryIsSynced(dir))
					{
						count++;
					}
				}
				return count;
			}
		}	
		
		private void Awake()
		{
			_cdnService = GetComponent<CDNService>();
		}
		
		// Update is called once per frame
		private void Update()
		{
			if(!_isEnabled)
			{
				return;
			}

			// Starts syncs until either the queue is empty or both slots are taken.
			while(_directoriesPending.Count > 0 && _directoriesActive.Count < AMOUNT_DIRECTORIES_TO_SYNC_SIMULTANEOUSLY)
			{
				string dir = _directoriesPending[0];
				_directoriesPending.RemoveAt(0);
				Log.InfoFormat("CDN : START SYNC STATUS FOR {0}", dir);
				_cdnService.SyncDirectory(dir, 0);
				_directoriesActive.Add(dir);
				CheckShouldContinue();
			}
					
			// Counts down by frame time, so finished directories leave the active list only at the
			// next poll.
			_currentWaitingTimeToSync -= Time.deltaTime;
			
			if(_currentWaitingTimeToSync < 0.0f)
			{

                Log.InfoFormat("CDN : UPDATING SYNC STATUS (pending={0}, active={1})", _directoriesPending.Count, _directoriesActive.Count);
                
                _currentWaitingTimeToSync = UPDATE_SYNC_INTERVAL;

				// Finished directories are collected first because removing from a List while
				// enumerating it throws.
				List<string> doneDirs = new List<string>();

				foreach (string dir in _directoriesActive)
				{
					if(_cdnService.GetDirectoryIsSynced(dir))
					{
						doneDirs.Add(dir);
					}
				}
				
				foreach (string doneDir in doneDirs)
				{
					_directoriesActive.Remove(doneDir);
				}

                // Ends the service once nothing is pending or active.
                CheckShouldContinue();
			}						
		}

		public void Init(bool enabled, float initialDelay, string[] directoriesToSync)
		{
			_cdnDirectories = directoriesToSync;
			// A copy, so taking items off the queue leaves the full directory array intact for the
			// counts and IsSynced.
			_directoriesPending = new List<string>(_cdnDirectories);
			if(enabled)
			{
				StartCoroutine(StartDelayed(initialDelay));
			}
		}

        public void SetPriorityToWorld (int worldIndex)
        {
            if (worldIndex < 0)
            {
                Log.InfoFormat("CDN: WORLD INDEX {0} IS INVALID", worldIndex);
                return;
            }
            // The two-digit format turns index 3 into "world03" and 12 into "world12".
            string userWorld = string.Format("world{0}", worldIndex.ToString("00"));
            List<string> newPending = new List<string>(_directoriesPending);
            int index = newPending.FindIndex(s => s == userWorld);
            if (index < 0)
            {
                Log.InfoFormat("CDN: Couldn't get World {0} in pending downloads", userWorld);
                return;
            }
            // Moves the whole tail from the match to the front, so [a, world03, b] becomes
            // [world03, b, a].
            List<string> priorityToWorld = newPending.GetRange(index, newPending.Count - index);
            newPending.RemoveRange(index, newPending.Count - index);
            newPending.InsertRange(0, priorityToWorld);
            _directoriesPending = newPending;  
        }

		private System.Collections.IEnumerator StartDelayed(float startDelaySeconds)
		{
			yield return new WaitForSeconds(startDelaySeconds);
            // Arms the timer so the first poll comes one full interval after start.
            _currentWaitingTimeToSync = UPDATE_SYNC_INTERVAL;
			_isEnabled = true;
		}
		
		/// <summary>
		/// Returns true for an empty directory array.
		/// </summary>
		public bool IsSynced()
		{
			foreach (string dir in _cdnDirectories)
			{
				if(!_cdnService.GetDirectoryIsSynced(dir))
				{
					return false;
				}
			}
			return true;
		}
		
		public void CleanupDownloadedAssets(Dictionary<string,int> minBundleVersions)
		{
			_cdnService.CleanupDownloadedAssets(minBundleVersions);
		}

        private void CheckShouldContinue()
        {
            _isEnabled = _directoriesPending.Count > 0 || _directoriesActive.Count > 0;
            if (!_isEnabled)
            {
                Log.Info("CDN : ALL DIRECTORIES SYNCED -> STOPPING CDN CONTENT SERVICE");
            }
        }
	}
}
