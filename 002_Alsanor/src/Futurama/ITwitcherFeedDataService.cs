namespace Alsanor.Futurama
{
    /// <summary>
    /// Stores the user feed and keeps it in sync with the server.
    /// </summary>
    public interface ITwitcherFeedDataService : IAsyncService, IKeyValueStore
    {
        ITwitcherUserFeed feed {
            set;
        }

        /// <summary>
        /// Loads the local feed, then syncs it.
        /// </summary>
        void InitFeedDataAndSync();

        /// <summary>
        /// Saves feed data locally and syncs it to the server.
        /// </summary>
        void SaveAndSync();
    }
}
