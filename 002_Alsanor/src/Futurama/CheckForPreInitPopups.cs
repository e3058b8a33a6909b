/*
 * Chooses between opening a popup first and starting the session now. A forced update takes
 * priority; otherwise an enabled announcement is shown unless it is show-once and its id is
 * already marked on the user. Only the paths that show no popup dispatch InitSessionSignal.
 */
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class CheckForPreInitPopups : Command
	{
		public CheckForPreInitPopups()
		{
		}

		[Inject]
		public IConfigService configs { get; set; }

		[Inject]
		public IAnnouncement announcement { get; set; }

		[Inject]
		public ManagedViewEventSignal managedViewEvent { get; set; }

		[Inject]
		public InitSessionSignal initSession { get; set; }

		[Inject]
		public IUser user { get; set; }

		[Inject]
		public SaveUserSignal saveUser { get; set; }

		public override void Execute()
		{
			// Check Force Update first
			if (configs.enforceUpdate)
			{
				managedViewEvent.Dispatch("!ShowUpdate");
			}
			else if (announcement.enabled)
			{
				// check if we have to show the announcement at all
				if (!announcement.showOnlyOnce || !user.progressMarkers.IsSetInNormal(announcement.id))
				{
					// Marks and saves before showing, so with showOnlyOnce true the next run finds
					// the id set and dispatches initSession instead of the announcement.
					user.progressMarkers.AddToNormal(announcement.id);
					saveUser.Dispatch(false);

					managedViewEvent.Dispatch("!ShowAnnouncement");
				}
				else
				{
					initSession.Dispatch();
				}
			}
			else
			{
				initSession.Dispatch();
			}
		}
	}
}
