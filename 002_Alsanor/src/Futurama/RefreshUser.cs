/*
 * Pulls newer user data or a new ETag from the user data service into the user, under the
 * service's data lock. It also repairs a collection period start that lies in the future. If
 * anything changed, it writes the user to disk, sets the service back to Idle and dispatches the
 * fake-friends progress and user-data-updated signals. updatedData tells the dispatcher whether
 * that happened.
 */
using strange.extensions.command.impl;
using Alsanor.ThreadSafe;

namespace Alsanor.Futurama
{
	public class RefreshUser : Command
	{
		[Inject]
		public ReturnValue<bool> updatedData { get; set; }

		[Inject]
		public IUser user { get; set; }

		[Inject]
		public IUserDataService userDataService { get; set; }

		[Inject]
		public ILevelDataProvider levelDataProvider { get; set; }

		[Inject]
		public UpdateFakeFriendsProgressSignal updateFakeFriendsProgress { get; set; }

		[Inject]
		public UserDataUpdatedSignal onUserDataUpdatedSignal { get; set; }

		public override void Execute ()
		{

			updatedData.value = false;

			lock (userDataService.dataLock)
			{
				if (userDataService.state == ServiceState.NewDataAvailable && userDataService.data != null)
				{
					Log.Info("APP : REFRESH USER -> READ NEW USER DATA FROM SERVICES");
					user.UpdateNetwork (userDataService.data);
					user.eTag = userDataService.eTag;
					updatedData.value = true;
				}
				else if (userDataService.state == ServiceState.NewETagAvailable)
				{
					Log.Info("APP : REFRESH USER -> SET NEW ETAG FROM SERVICE");
					user.eTag = userDataService.eTag;
					updatedData.value = true;
				}
			}

			// fixes wrong collection period after a time travel
			var now = Time.Now ();
			if (user.collectionsData.periodStart > Time.Now ())
			{
				Log.WarningFormat ("USER : INVALID COLLECTION PERIOD START DETECTED! {0}", user.collectionsData.periodStart);
				var leftover = user.collectionsData.periodStart - now;
				// The start moves into the past but keeps the hours, minutes and seconds of the
				// overshoot. With now at day D 10:00 and a start at D+1 12:30, leftover is 1 day
				// 2:30, so the new start is D-1 12:30 and the whole days are dropped.
				user.collectionsData.periodStart = now.AddDays (-1).AddHours (leftover.Hours).AddMinutes (leftover.Minutes).AddSeconds (leftover.Seconds);
				updatedData.value = true;
			}

			if (updatedData.value)
			{
				userDataService.WriteToDisk (user.ExportLocal());
				userDataService.state = ServiceState.Idle;
				updateFakeFriendsProgress.Dispatch (true);
				onUserDataUpdatedSignal.Dispatch ();
			}
		}
	}
}
