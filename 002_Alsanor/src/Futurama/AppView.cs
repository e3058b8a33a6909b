/*
 * Root context view of the app. On Init it runs the base setup and then mediates the twitcher
 * notification view, and it builds an AppContext from itself. When the app reports it has started,
 * it deletes the safe_startup marker from secure storage and asks the current LoadingHandler to
 * clean up, asserting that one is set.
 */
using System.IO;
using Alsanor.Utils;
using UnityEngine;

namespace Alsanor.Futurama
{
	public class AppView : ContextView, IAppView
	{
		public TwitcherNotificationView twitcherNotificationView;

		protected override void Awake()
		{
			base.Awake();
		}

		public override void Init()
		{
			base.Init();

			Mediate(twitcherNotificationView);
		}

		public override IFuturamaContext GetContext()
		{
			return new AppContext(this);
		}

		public void OnAppStarted()
		{
			RemoveSafeStartupFile();

			if (Log.Assert(LoadingHandler.CurrentInstance != null, "No active instance of LoadingHandler set"))
			{
				LoadingHandler.CurrentInstance.CleanUp();
			}
		}

		public override void ContextStarted()
		{
		
		}

		private void RemoveSafeStartupFile()
		{
			string filepath = Path.Combine(StoragePaths.SecureStoragePath, "safe_startup");
			if (File.Exists(filepath))
			{
				// A failed delete is caught and logged, so startup carries on.
				try
				{
					File.Delete(filepath);
					Log.Info("INIT : REMOVED SAFE STARTUP FILE");
				}
				catch
				{
					Log.Error("INIT : FAILED TO REMOVE STARTUP FILE");
				}
			}
			else
			{
				Log.Error("Safe startup file did not exist at the end of startup");
			}
		}
	}
}
