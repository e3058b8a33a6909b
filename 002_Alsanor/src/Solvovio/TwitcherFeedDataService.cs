/*
 * Stores the user's twitcher feed in a key-value store on disk and keeps it in step with the
 * network. The feed object must be assigned before use. InitFeedDataAndSync loads disk data into
 * it and starts a sync with no etag. SaveAndSync exports the feed, writes it and syncs with its
 * stored etag. UpdateComplete folds the network result back into the feed.
 */
using Alsanor.Foundation.Json;
using Alsanor.Services.Core.Data;

namespace Alsanor.Solvovio
{
	public class TwitcherFeedDataService : KeyValueStoreService, ITwitcherFeedDataService
	{
		public const int FORMAT_VERSION = 2;
		private TwitcherFeedMergeHandler _mergeHandler = new TwitcherFeedMergeHandler();

		
		public ITwitcherUserFeed feed { get; set; }

		protected override string bucketName
		{
			get { return "twitcherFeed"; }
		}

		protected override string fileName
		{
			get { return "twitcherFeed.json"; }
		}

		protected override IMergeHandler mergeHandler
		{
			get { return new TwitcherFeedMergeHandler(); }
		}

		protected override int formatVersion
		{
			get { return FORMAT_VERSION; }
		}

		protected override void Initialize()
		{
			base.Initialize();
			// Registers the version 2 migration with the base service's migration list.
			_migrations.Add(new TwitcherDataMigration2());
		}

		public void InitFeedDataAndSync()
		{
			var currentAssignTransaction = LoadFromDisk();
			feed.Update(currentAssignTransaction);
			SynchronizeWithNetwork(currentAssignTransaction, null);
		}

		public void SaveAndSync()
		{
			var dataToSave = feed.Export();
			WriteToDisk(dataToSave);
			SynchronizeWithNetwork(dataToSave, feed.eTag);
		}
		
		protected override void UpdateComplete(JSONNode newData, string newETag, ServiceState newState)
		{
			var needToWriteToDisk = false;
			if (newState == ServiceState.NewDataAvailable)
			{
				Log.Info("TWITCHER FEED DATA SERVICE: REFRESH DATA");
				var currentItems = feed.items.Count;
				// Server data is merged with the local feed instead of replacing it, so items held
				// only locally are kept.
				newData = MergeData(newData);
				feed.Update(newData);
				Log.AssertWarning(feed.items.Count >= currentItems, "Twitcher feed is smaller after merge!");
				needToWriteToDisk = true;
			}
			else if (newState == ServiceState.NewETagAvailable)
			{
				Log.Info("TWITCHER FEED DATA SERVICE: REFRESH ETAG");
				needToWriteToDisk = true;
			}

			if (needToWriteToDisk)
			{
				// In both the new-data and the new-etag case, the stored etag and the disk copy
				// are refreshed before the base handler runs; the newData passed on is the merged
				// data when a merge took place.
				state = ServiceState.Idle;
				feed.eTag = newETag;
				WriteToDisk(feed.Export());
			}
			base.UpdateComplete(newData, newETag, newState);
		}

		private JSONNode MergeData(JSONNode newData)
		{
			var serverFeed = new TwitcherUserFeed();
			serverFeed.Update(newData);
			var mergedFeed = _mergeHandler.MergeTwitcherFeeds(feed, serverFeed);
			return mergedFeed.Export();
		}

	}
}
