/*
 * Rerolls the color of each entity tagged AdjustRefilledColor using the round's random color.
 * Entities without a color or board position, or carrying TutorialColor, are skipped.
 */
using Alsanor.Futurama.Model.Game;

namespace Alsanor.Futurama
{
    using Entitas;

    public class AdjustRefilledColorsSystem : FuturamaSystem
	{
		public AdjustRefilledColorsSystem() {}

		[Inject] public IBoard board { get; set; }
		[Inject] public IRound round { get; set; }
		[Inject] public ITutorial tutorial { get; set; }
        [Inject] public IColors colors { get; set; }

		protected override int[] GetTypeIds ()
		{
			return new int[]{ CId.AdjustRefilledColor };
		}

		protected override void Process (Entity item)
		{
			if (item.HasComponents (CId.ItemColor, CId.BoardPosition) && !item.HasComponent (CId.TutorialColor)) {
				ColorId oldColor = item.GetComponent<ItemColor> (CId.ItemColor).id;
				ColorId newColor = round.GetRandomColor (false);
				// A view color update is requested only when the rerolled color differs from the
				// old one.
				if (oldColor != newColor) {
					item.GetComponent<ItemColor> (CId.ItemColor).id = newColor;
					item.EnsureComponent (CId.UpdateViewColor);
				}
			}
			// Removed in every case, skipped entities included, so each tag is handled once.
			item.RemoveComponent (CId.AdjustRefilledColor);
		}
	}
}
