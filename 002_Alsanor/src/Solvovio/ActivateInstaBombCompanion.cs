/*
 * Turns the placed item into a double bomb, sets its Exploding amount to 1 and marks it Activated.
 */
using Entitas;
using strange.extensions.injector.api;

namespace Alsanor.Solvovio
{
	public class ActivateInstaBombCompanion : ActivatePlaceSpecialCompanion
	{
		protected override void InitSpecial(Entity item, int index)
		{
			itemFactory.InitDoubleBomb(item, index);
			item.GetComponent<Exploding>(CId.Exploding).amount = 1;
			item.AddComponent<Activated>(CId.Activated);
		}
	}
}
