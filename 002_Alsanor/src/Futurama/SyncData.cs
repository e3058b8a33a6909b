/*
 * SyncBase runs one network sync with an optional timeout and leaves the sync specifics to
 * subclasses. Execute resets its state and reads local data. With a positive timeout it listens to
 * slow updates and retains itself; otherwise it triggers the sync at once and never calls Finish
 * or the callback. On each tick the elapsed time grows. Past the timeout the sync finishes
 * unsuccessfully; while authenticated, the subclass triggers the sync once and later finishes when
 * its service stops waiting for the server. Finish unsubscribes, refreshes the app UI when data
 * changed, calls the callback and releases.
 */
using System;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public abstract class SyncBase : Command
	{
		/// <summary>
		/// Label used only in the log lines.
		/// </summary>
		protected virtual string _syncType { get { return "DATA"; } }

		protected float _secondsPassed;
		protected bool _syncTriggered;

		[Inject]
		public float timeout { get; set; }
		
		[Inject]
		public Action callback { get; set; }

		[Inject]
		public ISbsCoreService coreService { get; set; }
		
		[Inject]
		public IConfigService configService { get; set; }
		
		[Inject]
		public SlowUpdateSignal slowUpdate { get; set; }
		
		[Inject]
		public UpdateAppUISignal updateAppUI { get; set; }
		
		protected abstract void ReadData();
		protected abstract void TriggerSync();
		protected abstract void UpdateOnAuthenticated();
		
		public override void Execute()
		{
			Log.InfoFormat("APP : SYNCING {0} WITH NETWORK ...", _syncType);

			// Both values are reset at the start of every Execute.
			_secondsPassed = 0f;
			_syncTriggered = false;
			
			ReadData();
			
			if(timeout > 0)
			{
				slowUpdate.AddListener(OnUpdate);
				Retain();
			}
			else
			{
				TriggerSync();
			}
		}
		
		protected void OnUpdate(float deltaTime)
		{
			_secondsPassed += deltaTime;
			
			// The comparison is strict. With a timeout of 5 and one-second ticks, the sync times
			// out on the sixth tick, at 6 seconds.
			if(_secondsPassed > timeout)
			{
				Log.InfoFormat("APP : SYNCING {0} TIME OUT {1}", _syncType, _secondsPassed);
				Finish(false);
			}
			else if(coreService.state == AuthState.Authenticated)
			{
				UpdateOnAuthenticated();
			}
		}
		
		protected void Finish(bool updated)
		{
			Log.InfoFormat("APP : SYNCING {0} WITH NETWORK DONE", _syncType);
			
			slowUpdate.RemoveListener(OnUpdate);
			if(updated)
			{
				updateAppUI.Dispatch();
			}

			callback();
			Release();
		}
	}
	
	public class SyncConfig : SyncBase
	{
		protected override string _syncType { get { return "CONFIG"; } }
		
		[Inject]
		public RefreshFromConfigSignal refreshFromConfig { get; set; }

		/// <summary>
		/// The config fetch is marked as triggered, so later authenticated ticks poll for
		/// completion instead of fetching again.
		/// </summary>
		protected override void TriggerSync()
		{
			configService.FetchConfigs();
			_syncTriggered = true;
		}
		
		protected override void ReadData()
		{
			refreshFromConfig.Dispatch();
		}
		
		protected override void UpdateOnAuthenticated()
		{
			if(!_syncTriggered)
			{
				TriggerSync();
			}
			else if(configService.state != ServiceState.WaitingForServer)
			{
				bool updated = false;
				if(configService.updatePending)
				{
					ReadData();
					updated = true;
				}
				Finish(updated);
			}
		}
	}
	
	public class SyncUser : SyncBase
	{
		protected override string _syncType { get { return "USER"; } }
		
		[Inject]
		public IUser user { get; set; }
		
		[Inject]
		public SaveUserSignal saveUser { get; set; }

		[Inject]
		public IUserDataService userDataService { get; set; }
		
		[Inject]
		public RefreshUserSignal refreshUser { get; set; }
		
		protected override void TriggerSync()
		{
			saveUser.Dispatch(false);
			_syncTriggered = true;
		}

		protected override void ReadData()
		{
			// The ReturnValue is discarded here; only the refresh itself matters.
			refreshUser.Dispatch(new ReturnValue<bool>());
		}
			
		protected override void UpdateOnAuthenticated()
		{
			if(!_syncTriggered)
			{
				TriggerSync();
			}
			else if(userDataService.state != ServiceState.WaitingForServer)
			{
				// The refresh result reports whether user data changed and is passed on to Finish.
				var result = new ReturnValue<bool>();
				refreshUser.Dispatch(result);
				Finish(result.value);
			}
		}
	}

}
