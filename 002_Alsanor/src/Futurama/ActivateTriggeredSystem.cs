/*
 * Each Execute, swaps the Triggered component on every matched entity for a new Activated
 * component with default values.
 */
using Entitas;

namespace Alsanor.Futurama
{
	public class ActivateTriggeredSystem : FuturamaSystem
	{
		public ActivateTriggeredSystem() {}

		protected override int[] GetTypeIds ()
		{
			return new int[]{ CId.Triggered };
		}

		protected override void Process (Entity item)
		{
			item.RemoveComponent (CId.Triggered);
			item.AddComponent <Activated>(CId.Activated);
		}
	}
}
