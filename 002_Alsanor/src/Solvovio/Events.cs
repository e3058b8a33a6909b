/*
 * Holds the configured events and selects the one to run. Update rebuilds the list from JSON,
 * drops inactive entries, sorts by start and verifies that no two events overlap. If any overlap
 * is found, the whole list is emptied. The lookups rely on this sorted, non-overlapping order.
 */
using System.Linq;
using System.Collections.Generic;
using System;
using Alsanor.Utils;
using Alsanor.Foundation.Json;

namespace Alsanor.Solvovio
{
    public class Events : IEvents, IUpdateable
    {
        public Events()
        {
            this.events = new List<EventData>();
        }

        public List<EventData> events { get; private set; }

        public EventData currentEvent { get; set; }
        /// <summary>
        /// Reports None when no current event is set.
        /// </summary>
        public EventTypeId currentEventType { get { return currentEvent != null ? currentEvent.eventType : EventTypeId.None; } }

        public EventData GetEvent(int id)
        {
            return events.Find(item => item.id == id);
        }
        public EventData GetEvent(DateTime nowUTC, int lastEventId, Progress userHighestWorldLevel)
        {
            // Returns the earliest-starting event that is running now, has an id above lastEventId
            // and a minimum world level below the user's highest level.
            return events.Find(item => item.start < nowUTC && item.end > nowUTC && item.id > lastEventId && userHighestWorldLevel > item.minWorldLevel);
        }

        /// <summary>
        /// Returns the id of the last event in start order that had both started and ended by
        /// nowUTC, or -1 if none has. It stops at the first event still running or not yet started.
        /// An event whose end equals nowUTC counts as finished.
        /// </summary>
        public int LastEventId(DateTime nowUTC)
        {
            int lastEventId = -1;
            foreach (EventData eventData in events) {
                if (eventData.end > nowUTC || eventData.start > nowUTC) {
                    break;
                }

                lastEventId = eventData.id;
            }
            return lastEventId;
        }

        public void Update(JSONNode data)
        {
            events.Clear();
            events = data.ToList<EventData>(dict => new EventData(dict));
            CleanSortAndVerifyEvents();
            Log.InfoFormat("EVENTS : FOUND {0} EVENTS IN CONFIG", events.Count);
        }

        void CleanSortAndVerifyEvents()
        {
            // Filtering happens before sorting and verifying, so inactive events never cause an
            // overlap failure.
            events = events.Where(x => x.active).ToList();
            events.Sort((x, y) => x.start.CompareTo(y.start));
            var previousEnd = DateTime.MinValue;
            var verified = true;
            foreach (var e in events) {
                // Compares each start with the end of the event before it. An event starting
                // before that end fails the check, while one starting exactly at that end passes.
                if (e.start < previousEnd) {
                    Log.ErrorFormat("EVENTS : FAILED VERIFICATION FOR EVENT TYPE {0} STARTING {1}", e.eventType, e.start);
                    verified = false;
                    break;
                }
                previousEnd = e.end;
            }

            if (!verified) {
                Log.Error("EVENTS : VERIFICATION FAILED -> CLEARING EVENTS", string.Empty);
                events.Clear();
            }
        }
    }
}
