/*
 * Boots the app from a Unity component. Awake sets up timing, storage paths, main-thread
 * dispatching and the frame rate, then hooks up tracking, error analytics, Helpshift and Fyber in
 * that order. Start checks a marker file to decide safe mode and, two seconds later, loads the
 * "Main" scene additively in a coroutine, logging how long it took. CleanUp asks the
 * loading-screen service to start loading and, on its callback, clears the static instance and
 * destroys this object.
 */
using System.Collections;
using System.IO;
using FyberPlugin;
using Helpshift;
using Promises;
using UnityEngine;
using UnityEngine.SceneManagement;
using Alsanor.ErrorLogging;
using Alsanor.Services;
using Alsanor.Services.ErrorAnalytics;
using Alsanor.Utils;
using Dradeto.Alsanor.SDK.Logging;
using Alsanor.ThreadSafe;
using Alsanor.Tracking;

namespace Alsanor.Futurama
{
	public class LoadingHandler : MonoBehaviour
	{
		AsyncOperation _loadLevelAsyncOp;

		static bool _safeMode;
		/// <summary>
		/// In this file, only InitSafeStartUp sets this, and only to true, when the marker file
		/// already exists.
		/// </summary>
		public static bool safeMode { get { return _safeMode; } set { _safeMode = value;} }

		public static LoadingHandler CurrentInstance { get; private set; }

		void Awake()
		{
			Timer.Start();

			CurrentInstance = this;

			ScreenOrientationService.SetupScreenOrientation();

			// This runs in Awake, before Start, so InitSafeStartUp can build its path from
			// SecureStoragePath.
			StoragePaths.Init();
			Unity3D.Init();
			Unity3D.AttachMainThreadComputationQueue();

			Timer.logHandler = _ => {}; // set to Debug.Log to see verbose timing logs 

			Application.targetFrameRate = 30;
			Alsanor.Promises.MainThreadDispatcher.Init();

			Timer.Mark("SETUP TRACKING");
			SetupTracking();
			Timer.MarkEnd();

			Timer.Mark("SETUP SBS");
			SetupSbs();
			Timer.MarkEnd();

			SetupHelpshift();
			SetupFyber();
		}

		void SetupTracking()
		{
			Dradeto.Alsanor.SDK.Logging.Log.OnLog += TrackingLogReceiver.Log;

			Tracking.Tracking.Init("collector.example/w", false);

			Tracking.Tracking.onSessionStart = data =>
			{
				return false;
			};

			Tracking.Tracking.AddParameterProvider(new BuildEnvironmentService.TrackingParameterProvider());
			DeviceInformation.Track();
		}

		void SetupSbs()
		{
			SBS.Init(ServiceConstant.sbsGameId, true, "1.12.0");
			ErrorAnalytics.Init(ServiceConstant.sbsGameId, 70, false);
			Log.addBreadcrumb += ErrorAnalytics.AddBreadcrumb;
		}

		void SetupHelpshift()
		{
			var helpshiftSdk = HelpshiftSdk.getInstance();

			if (helpshiftSdk != null)
				helpshiftSdk.install();
		}

		void SetupFyber()
		{
			FyberLogger.EnableLogging(false);
		}

		void Start()
		{
			InitSafeStartUp();
			// Invoke finds the method by its name, so renaming StartDelayed without changing this
			// string would stop the main scene from loading.
			Invoke("StartDelayed", 2f);
		}

		void StartDelayed()
		{
			StartCoroutine("LoadMainScene");
		}

		void InitSafeStartUp()
		{
			var safeModeFile = Path.Combine(StoragePaths.SecureStoragePath, "safe_startup");
			// If a marker from an earlier launch is still here, this run starts in safe mode.
			// Otherwise the marker is created, so the next launch finds it unless something
			// removes it first.
			if (File.Exists(safeModeFile))
			{
				safeMode = true;
				Log.Warning("Safe startup file detected", "Starting in safe mode");
			}
			else
			{
				File.Create(safeModeFile);
				Log.Info("INIT : CREATED SAFE STARTUP FILE");
			}
		}

		IEnumerator LoadMainScene()
		{
			Timer.Mark("LOADING MAIN SCENE");
			var startTime = ThreadSafe.Time.UtcNow();
			Log.Info("INIT : LOADING MAIN ...");

			Log.Info("INIT : OS = " + SystemInfo.operatingSystem +
				", ENV =  " + BuildEnvironmentService.type +
				", BUNDLE VERSION = 1.12.0");

			// Additive mode keeps this object's scene loaded alongside Main, so this component
			// stays alive until CleanUp destroys it.
			_loadLevelAsyncOp = SceneManager.LoadSceneAsync("Main", LoadSceneMode.Additive);
			yield return _loadLevelAsyncOp;
			Log.Info("INIT : " +
				"LOADING MAIN DONE [" + ThreadSafe.Time.UtcNow().Subtract(startTime).TotalSeconds + " s]");
			Timer.Mark("LOADING MAIN :: DONE");
		}

		public void CleanUp()
		{
			var services = GameObject.FindGameObjectWithTag("Services");
			// With no object tagged Services, nothing happens and CurrentInstance keeps pointing
			// here.
			if (services != null)
				services.GetComponent<LoadingScreenService>().StartLoading(CleanUpDelayed);
		}

		void CleanUpDelayed()
		{
			CurrentInstance = null;
			// This destroys the whole host object, not just this component.
			Destroy(gameObject);
		}
	}
}
