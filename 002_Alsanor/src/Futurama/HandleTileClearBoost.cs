/*
 * Validates a tapped cell for tile clear with the same rule ActivateTileClearBoost uses to mark
 * targets, and clears those markers when the tapped cell is valid.
 */
namespace Alsanor.Futurama 
{
    public class HandleTileClearBoost : HandleBoost 
    {
        [Inject] public ResetTargetsSignal resetTargets { get; set; }
		
        protected override bool IsSelectable(int index) 
        {
            var itemsAtPosition = board.GetItemsAt(index);
            var targetIsValid = false;
            for(int i = 0, j = itemsAtPosition.Count; i < j; i++)
            {
                var item = itemsAtPosition[i];
                if (item.HasAnyComponent(CId.Hitpoints, CId.Activatable, CId.Wheel))
                    targetIsValid = true;
                if (item.HasComponent(CId.DestroyStopping) && !item.HasComponent(CId.Empty))
                {
                    targetIsValid = false;
                    break;
                }
            }
            // IsSelectable runs before the selected-or-not check in HandleBoost.Execute, so the
            // markers are cleared on both selecting and deselecting taps.
            if (targetIsValid) resetTargets.Dispatch();

            return targetIsValid;
        }
    }
}
