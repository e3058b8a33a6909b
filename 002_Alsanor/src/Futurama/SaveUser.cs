/*
 * Saves the user by first dispatching the refresh, which reports through updatedData whether it
 * already wrote to disk; if it did not, the user is written here. A pending new ETag is copied
 * under the data lock. Unless localOnly is set, the network export and ETag are sent for sync.
 */
using Alsanor.Utils;
using strange.extensions.command.impl;
using UnityEngine;
using Alsanor.Foundation.Json;
using Alsanor.ThreadSafe;

namespace Alsanor.Futurama
{
	public class SaveUser : Command
	{
		[Inject]
		public bool localOnly { get; set; }

		[Inject]
		public IUser user { get; set; }

		[Inject]
		public IUserDataService userDataService { get; set; }

		[Inject]
		public RefreshUserSignal refreshUser { get; set; }

		public override void Execute ()
		{
			var updatedData = new ReturnValue<bool>();
			refreshUser.Dispatch(updatedData);

			lock (userDataService.dataLock)
			{
				if (userDataService.state == ServiceState.NewETagAvailable)
				{
					user.eTag = userDataService.eTag;
					userDataService.state = ServiceState.Idle;
				}
			}
			if (!updatedData.value)
			{
				userDataService.WriteToDisk(user.ExportLocal());
			}

			if (!localOnly)
				userDataService.SynchronizeWithNetwork(user.ExportToNetwork(), user.eTag);
		}
	}
}
