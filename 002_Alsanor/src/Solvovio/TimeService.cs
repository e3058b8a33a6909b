/*
 * Computes a current time anchored to the last server response recorded by SBS, and otherwise
 * falls back to the newest server timestamp stored in a signed file. After a validated response,
 * it takes the server timestamp and advances it by the device time elapsed since then, corrected
 * for any change in the value from NativeHelpers.GetBootTime. RefreshTimes runs ten seconds after
 * Awake, then every sixty seconds, on pause, and on every read of the current time. It stores the
 * response timestamp only when it is newer, so the stored fallback only moves forward.
 */
using System;
using System.IO;

using Alsanor.Services;
using Alsanor.Utils;

using UnityEngine;

namespace Alsanor.Solvovio
{
    public class TimeService : MonoBehaviour, ITimeService
    {
        public DateTime currentMinTime
        {
            get
            {
                return GetCurrentMinTime();
            }
        }

        public int currentMinEpochTime
        {
            get
            {
                // Seconds since 1970-01-01, truncated to int; for example, 1970-01-01 00:01:30
                // gives 90.
                return (int)GetCurrentMinTime().Subtract(JANUARY_FIRST_1970).TotalSeconds;
            }
        }

        public bool isTimeValidated
        {
            get
            {
                // Both values must be set by a server response; until then, readers get the
                // persisted fallback.
                return SBS.LastResponseTimestamp > DateTime.MinValue && SBS.LastResponseBootTime > 0;
            }
        }

        class TimeServiceData
        {
            public DateTime lastServerTime { get; set; }
        }

        const string PERSISTENT_DATA_FILENAME = "timeServicePersistentData";
        /// <summary>
        /// Seconds between refreshes in Update; the first refresh waits only 10 seconds, as set in
        /// Awake.
        /// </summary>
        const float DELAY_BETWEEN_UPDATES = 60;

        static readonly DateTime JANUARY_FIRST_1970 = new DateTime(1970, 1, 1);

        SignedPersistentData<TimeServiceData> _persistentData;

        float _currentDelay;

        void Awake()
        {
            ThreadSafe.Unity3D.Init();

            string filePath = Path.Combine(StoragePaths.SecureStoragePath, PERSISTENT_DATA_FILENAME);
            _persistentData = new SignedPersistentData<TimeServiceData>(filePath);
            // Load must run before RefreshTimes or GetCurrentMinTime read data.lastServerTime.
            _persistentData.Load();

            _currentDelay = 10;
        }

        void Update()
        {
            if (_currentDelay > 0)
            {
                _currentDelay -= Time.deltaTime;
                return;
            }

            _currentDelay = DELAY_BETWEEN_UPDATES;
            RefreshTimes();
        }

        void RefreshTimes()
        {
            if (isTimeValidated)
            {
                // Writing only newer timestamps keeps the stored value non-decreasing and skips a
                // file write on most calls.
                if (SBS.LastResponseTimestamp > _persistentData.data.lastServerTime)
                {
                    _persistentData.data.lastServerTime = SBS.LastResponseTimestamp;
                    _persistentData.Write();
                }
            }
        }

        void OnApplicationPause(bool paused)
        {
            if (paused)
            {
                RefreshTimes();
            }
        }

        DateTime GetCurrentMinTime()
        {
            RefreshTimes();

            DateTime currentTime;

            if (isTimeValidated)
            {
                DateTime bootTime = UnixTimeStampToDateTime(SBS.LastResponseBootTime);
                DateTime currentBootTime = UnixTimeStampToDateTime(NativeHelpers.GetBootTime());

                DateTime timestamp = SBS.LastResponseTimestamp;

                // Example: a server timestamp of 1000 s, device UTC of 900 s at the response, and
                // an unchanged boot value of 100 s give deviceTime = 1000 − (900 − 100) = 200. At
                // device time 1500 the result is 200 + (1500 − 100) = 1600, which is the server
                // time plus 600 s of elapsed device time.
                DateTime deviceTime = timestamp.Subtract(SBS.LastResponseDeviceTimeUtc - bootTime);
                currentTime = deviceTime.Add(ThreadSafe.Time.UtcNow() - currentBootTime);
            }
            else
            {
                // The fallback does not advance on its own; it changes only when RefreshTimes
                // stores a newer response.
                currentTime = _persistentData.data.lastServerTime;
            }

            return currentTime;
        }

        public static DateTime UnixTimeStampToDateTime(long unixTimeStamp)
        {
            // Unix timestamp is seconds past epoch
            System.DateTime dtDateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
            dtDateTime = dtDateTime.AddSeconds((int)unixTimeStamp);
            return dtDateTime;
        }
    }
}
