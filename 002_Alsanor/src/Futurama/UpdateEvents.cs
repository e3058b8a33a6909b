/*
 * Keeps the user's current event in line with the events config and the clock. A stored id is
 * dropped if the config lacks it, if it ended more than the grace margin ago, or if it starts more
 * than that margin ahead; otherwise its last timestamp is refreshed. With no current event, it
 * asks the config for one after lastEventId at the user's progress and stores its id and end time.
 * lastEventId is raised to the config's latest id at now, and the result is published as
 * events.currentEvent.
 */
using System;
using strange.extensions.command.impl;
using Alsanor.ThreadSafe;

namespace Alsanor.Futurama
{

	public class UpdateEvents : Command 
	{
		/// <summary>
		/// This tolerance applies to both ends, so an event that ended 30 seconds ago is still
		/// current.
		/// </summary>
		private const int GRACE_MARGIN_SECONDS = 60;

		[Inject]
		public IUser user { get; set; }

		[Inject]
		public IEvents events { get; set; }

		public override void Execute()
		{
			DateTime nowUtc = Time.UtcNow();
			int now = Time.EpochTime(nowUtc);
			int currentId = user.events.currentEventId;

			EventData currentEvent = null;

			if (currentId > -1)
			{
				Log.InfoFormat("UPDATE EVENTS : CURRENT EVENT ID {0}", currentId);
				currentEvent = events.GetEvent(currentId);

				if (currentEvent == null)
				{
					Log.InfoFormat("UPDATE EVENTS : COULD NOT FIND CURRENT EVENT ID = {0} IN CONFIG -> RESET", currentId);
				user.events.ResetCurrent();
			}
				else if(user.events.currentEventEnd < (now - GRACE_MARGIN_SECONDS) ||
						Time.EpochTime(currentEvent.start) > (now + GRACE_MARGIN_SECONDS))
				{
				Log.InfoFormat("UPDATE EVENTS : CURRENT EVENT ID = {0} HAS FINISHED -> RESET", currentId);
					user.events.lastEventId = Math.Max (user.events.lastEventId, currentId);
				user.events.ResetCurrent();
					currentEvent = null;
			}
			else
			{
					Log.InfoFormat("UPDATE EVENTS : CURRENT EVENT TYPE = {0}", currentEvent.eventType);
					user.events.currentEventLastTimestamp = now;
				}

				currentId = user.events.currentEventId;
			}
			if (currentId < 0)
			{
				int lastEventIdLocal = user.events.lastEventId;
				currentEvent = events.GetEvent(nowUtc, lastEventIdLocal, user.levelProgress);

				if (currentEvent != null)
				{
					Log.InfoFormat(
						"UPDATE EVENTS : FOUND NEW EVENT ID = {0}, TYPE = {1}, DURATION = {2}-{3}, NOW = {4}",
						currentEvent.id, currentEvent.eventType, currentEvent.start, currentEvent.end, nowUtc
					);
					user.events.currentEventId = currentEvent.id;
					user.events.currentEventEnd = Time.EpochTime(currentEvent.end);
					user.events.currentEventLastTimestamp = now;
				}
				else
					Log.InfoFormat("UPDATE EVENTS : NO CURRENT EVENT");
			}

			user.events.lastEventId = Math.Max(user.events.lastEventId, events.LastEventId(nowUtc));

			events.currentEvent = currentEvent;
	}
}
}
