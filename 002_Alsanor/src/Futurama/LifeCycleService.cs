using System;
using Alsanor.MonoBehaviourExtensions;
using UnityEngine;
using Alsanor.Futurama.Network;
using Alsanor.ThreadSafe;
using Alsanor.Services.ErrorAnalytics;
using Alsanor.Services.Utilities;
using System.IO;
using Time = Alsanor.ThreadSafe.Time;

namespace Alsanor.Futurama 
{
    /// <summary>
    /// Follows background/foreground moves, measures time spent in background and detects a crash
    /// from session marker files.
    /// </summary>
    public class LifeCycleService : MonoBehaviour, ILifeCycleService
    {
        private const string PERSISTENT_DATA_FILENAME = "lifecyclePersistentData";

        public enum State
        {
            Foreground,
            Background
        }

        public enum Mode
        {
            Unity,
            Native
        }

        private class LifecycleServiceData 
        {
            public int putToBackgroundTime { get; set; }
            public LifecycleServiceData() { }
        }

        private Alsanor.Utils.PersistentData<LifecycleServiceData> _persistentData;

        public State state { get; private set; }
        Mode _mode;
        public Mode mode
        { 
            get { return _mode; } 
            set 
            {
                if(value != _mode)
                {
                    _mode = value; 
                }
            }
        }
        public AwakeFromBackgroundSignal awakeFromBackgroundSignal { get; set; }
        public GoToBackgroundSignal goToBackgroundSignal { get; set; }

        private const string SESSION_MARKER_START = "start";
        private const string SESSION_MARKER_END = "end";

        //How long the app was in background on the last background/foreground cycle
        public int lastBackgroundDurationSeconds { get; private set; }
        /// <summary>
        /// True if in the last session the game was never brought to the background
        /// </summary>
        public bool hasCrashedDuringLastSession { get; set; }

        private static readonly object sessionStartLock = new object ();
        private static readonly object sessionEndLock = new object ();

        void Awake()
        {
            //we need to do that
            Unity3D.Init();

            var filename = Path.Combine(Alsanor.Utils.StoragePaths.SecureStoragePath, PERSISTENT_DATA_FILENAME);
            _persistentData = new Alsanor.Utils.PersistentData<LifecycleServiceData>(filename);
            _persistentData.Load();

            //default is Unity
            this.mode = Mode.Unity;

            // On a cold start this is the time since the last pause that was written. With no
            // stored value it is the whole epoch time.
            lastBackgroundDurationSeconds = Time.EpochTime() - _persistentData.data.putToBackgroundTime;
            DateTime sessionStart = GetSessionStart();
			DateTime sessionEnd = GetSessionEnd();
			// Start is written on launch and on resume, end on pause and quit. A start newer than
			// the end means the last session ended without either.
			hasCrashedDuringLastSession = sessionStart > sessionEnd;
            // This has to come after the markers are read, or it would overwrite the start that is
            // being compared.
            SetSessionStart (Time.Now ());
        }
        /// <summary>
        /// This method is called by unity when the application state changes.
        /// </summary>
        /// <param name="paused">If set to <c>true</c> the appliation was put to background. otherwise it 
        /// was brought back to foreground</param>
        void OnApplicationPause(bool paused)
        {
            if (!paused)
            {
    
                lastBackgroundDurationSeconds = Time.EpochTime() - _persistentData.data.putToBackgroundTime;
                // Zero marks "not in background"; this value is only kept in memory until the next
                // Write.
                _persistentData.data.putToBackgroundTime = 0;

                state = State.Foreground;
                OnAwakeFromBackground();
            }
            else
            {
                _persistentData.data.putToBackgroundTime = Time.EpochTime();
                // Written at once, because the app may be killed while in background and Awake
                // then reads this value.
                _persistentData.Write();
                state = State.Background;
                OnGotToBackground();
            }
        }

		//react to application awakeing from background
        void OnAwakeFromBackground()
        {
			// we only call OnAwakeFromBackground in Unity mode since everything is 
			// handled by native code in mode Native
			Log.Info(@"LIFE CYCLE : AWAKE FROM BACKGROUND [" + mode + "]");
            SetSessionStart(Time.Now());

            //notify ErrorAnalytics service
            ErrorAnalytics.NotifyStart();

            // In Native mode the log and markers still run, but the signal is left to native code.
            if (awakeFromBackgroundSignal != null && mode == Mode.Unity)
            {
                awakeFromBackgroundSignal.Dispatch();
            }
        }

		//react to application going to background
        void OnGotToBackground()
        {
			// we only call OnGoToBackground in Unity mode since everything is 
			// handled by native code in mode Native
			Log.Info(@"LIFE CYCLE : GO TO BACKGROUND [" + mode + "]");
			// A clean move to background counts as a session end, so being killed later in
			// background is not taken for a crash.
			SetSessionEnd (Time.Now ());

			if (goToBackgroundSignal != null && mode == Mode.Unity) 
			{
				goToBackgroundSignal.Dispatch ();
			}
        }

        void OnApplicationQuit()
        {
            Log.Info(@"LIFE CYCLE : QUIT APP " + mode);
            SetSessionEnd(Time.Now());
        }

        /// <summary>
        /// The getter creates the directory on every access, so reads and writes never fail on a
        /// missing folder.
        /// </summary>
        private static string sessionMarkerDir {
            get {
                string directory = Application.persistentDataPath + "/session/";
                Directory.CreateDirectory (directory);
                return directory;
            }
        }

        private DateTime GetSessionStart ()
        {
            lock (sessionStartLock) 
            {
                return GetSessionTime(sessionMarkerDir + SESSION_MARKER_START);
            }
        }

        private void SetSessionStart (DateTime value)
        {
            lock (sessionStartLock) 
            {
                // Stored as ticks text so that GetSessionTime can parse it back exactly.
                RetryIO.WriteAllText(sessionMarkerDir + SESSION_MARKER_START, value.Ticks.ToString());
            }
        }

        private DateTime GetSessionEnd ()
        {
            lock (sessionEndLock) 
            {
                return GetSessionTime(sessionMarkerDir + SESSION_MARKER_END);
            }
        }

        private void SetSessionEnd (DateTime value)
        {
            lock (sessionEndLock) 
            {
                Log.Info("OK");
                RetryIO.WriteAllText(sessionMarkerDir + SESSION_MARKER_END, value.Ticks.ToString());
            }
        }

        private DateTime GetSessionTime (string file)
        {
            if (RetryIO.Exists(file)) {
                long time = 0;
                if (Int64.TryParse(RetryIO.ReadAllText(file), out time))
                {
                    return new DateTime(time);
                }
            }

            // A missing or unparsable file counts as MinValue, so having no end marker makes any
            // start look newer.
            return DateTime.MinValue;
        }
    }
}
