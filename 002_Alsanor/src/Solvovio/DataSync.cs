/*
 * Turns periodic refreshing of config and user data on or off through the active property. While
 * active, every slow update dispatches both refresh signals. The injected signals must be set
 * before active becomes true.
 */
namespace Alsanor.Solvovio
{
    public class DataSync : IDataSync
    {
        bool _active;

        [Inject]
        public RefreshFromConfigSignal refreshFromConfig { get; set; }

        [Inject]
        public RefreshUserSignal refreshUser { get; set; }

        [Inject]
        public SlowUpdateSignal slowUpdate { get; set; }

        public bool active
        {
            get { return _active; }
            set
            {
                // The guard ensures the listener is added or removed only once per state change.
                if (value != _active)
                {
                    // Tests the old value; _active is written only after the listener has been
                    // changed.
                    if (!_active)
                    {
                        Log.Info("DATA SYNC: STARTING");
                        slowUpdate.AddListener(OnSlowUpdate);
                        // Refreshes immediately on start rather than waiting for the first slow
                        // update.
                        RefreshConfigAndUserData();
                    }
                    else
                    {
                        Log.Info("DATA SYNC: STOPPED");
                        slowUpdate.RemoveListener(OnSlowUpdate);
                    }

                    _active = value;
                }
            }
        }

        void OnSlowUpdate(float delta = 0.0f)
        {
            RefreshConfigAndUserData();
        }

        void RefreshConfigAndUserData()
        {
            refreshFromConfig.Dispatch();
            refreshUser.Dispatch();
        }
    }
}
