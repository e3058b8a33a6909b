/*
 * Base receiver for item events; it reports zero duration and does nothing on reset.
 */
using UnityEngine;

namespace Alsanor.Solvovio
{
	public class ComponentEventReceiverBase : MonoBehaviour
	{
		public virtual float OnEvent(ItemEvents.Event itemEvent)
		{
			return 0.0f;
		}

		public virtual void Reset()
		{

		}
	}
}
