/*
 * Removes the SpiderMoveStart component from every entity that has it and does nothing else.
 */
namespace Alsanor.Futurama
{
	public class SpiderCleanupSystem : FuturamaSystem
	{
		protected override int[] GetTypeIds()
		{
			return new[] { CId.SpiderMoveStart };
		}

		protected override void Process(Entitas.Entity item)
		{
			item.RemoveComponent(CId.SpiderMoveStart);
		}
	}
}
