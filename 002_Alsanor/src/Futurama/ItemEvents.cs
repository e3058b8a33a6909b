using System.Collections.Generic;
using Entitas;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Each item's list of pending events. HitWheel appends to it, and the list is created empty.
    /// </summary>
    public class ItemEvents : FuturamaComponent
    {
        public ItemEvents() {
             events = new List<Event>();
        }

        public List<Event> events { get; set; }

        public class Event{

            public Event(){
                options = new Dictionary<string, object>();
            }

            public ItemEventId id { get; set; }
            public Dictionary<string, object> options { get; set; }
            public float delay { get; set; }
            public bool keepDefaultAnimationsRunning { get; set; }

            /// <summary>
            /// Adds the item's base delay to delay when it has one, and otherwise leaves
            /// delay as it is.
            /// </summary>
            public void AddBaseDelay(Entity item) {
                if (item.HasComponent(CId.ItemEventsBaseDelay)) {
                    delay += item.GetComponent<Delay>(CId.ItemEventsBaseDelay).delay;
                }
            }
        }
    }
}
