/*
 * One configured transition: when eventId fires and the current stack matches from, the flow moves
 * to to. Missing keys read as null.
 */
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
	public class UITransition
	{
		public UITransition()
		{
		}
		public string from
		{
			get;
			set;
		}
		public string to
		{
			get;
			set;
		}
		public string eventId
		{
			get;
			set;
		}

		public void Update(JSONNode data)
		{
			from = data.GetString("from", null);
			to = data.GetString("to", null);
			eventId = data.GetString("eventId", null);
		}
	}
}
