/*
 * Updateable list of events with a settable current event. Events can be found by id or by current
 * UTC time, last event id and highest progress.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
    public interface IEvents : IUpdateable
    {
        List<EventData> events { get; }
		EventData currentEvent { get; set; }
		EventTypeId currentEventType { get; }

		EventData GetEvent(int id);
		EventData GetEvent(System.DateTime nowUTC, int lastEventId, Progress userHighestWorldLevel);
        /// <summary>
        /// Takes the current UTC time and returns an int event id.
        /// </summary>
        int LastEventId(System.DateTime nowUTC);
    }
}
