/*
 * Debug receiver that logs each item event's id with this object's name and reports zero duration.
 */
using UnityEngine;

namespace Alsanor.Solvovio
{
	public class ComponentEventReceiverLogger : ComponentEventReceiverBase
	{
		public override float OnEvent(ItemEvents.Event itemEvent)
		{
			Debug.LogFormat("EVENT RECEIVED: {0} / {1}", name, itemEvent.id);
			return 0.0f;
		}
	}
}
