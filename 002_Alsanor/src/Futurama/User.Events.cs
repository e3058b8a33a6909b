using Alsanor.Foundation.Json;
using Alsanor.Foundation.Json.Mutable;

namespace Alsanor.Futurama
{
	public partial class User
	{
		/// <summary>
		/// The live event the player is in (its id, end and last seen time in epoch seconds) and
		/// the newest event id already handed out; -1 means none.
		/// </summary>
		public class Events
		{
			public Events()
			{
				lastEventId = -1;
				ResetCurrent();
			}

			public int currentEventId { get; set; }
			public int currentEventEnd { get; set; }
			public int currentEventLastTimestamp { get; set; }
			public int lastEventId { get; set; }

			public void ResetCurrent()
			{
				currentEventId = -1;
				currentEventEnd = 0;
				currentEventLastTimestamp = 0;
			}

			/// <summary>
			/// Missing keys (or no data) give the values of a new player.
			/// </summary>
			public void Update(JSONNode data)
			{
				data = data ?? JSON.Factory.CreateObjectAsNode();
				currentEventId = data.GetInt("currentEventId", -1);
				currentEventEnd = data.GetInt("currentEventEnd", 0);
				currentEventLastTimestamp = data.GetInt("currentEventLastTimestamp", 0);
				lastEventId = data.GetInt("lastEventId", -1);
			}

			public JSONNode Export()
			{
				var node = JSON.Factory.CreateObjectAsNode();
				node.Add("currentEventId", currentEventId);
				node.Add("currentEventEnd", currentEventEnd);
				node.Add("currentEventLastTimestamp", currentEventLastTimestamp);
				node.Add("lastEventId", lastEventId);
				return node;
			}
		}
	}
}
