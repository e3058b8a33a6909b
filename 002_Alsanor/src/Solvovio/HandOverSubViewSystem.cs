/*
 * Passes a sub-view from one entity to the entity named in its HandOverSubView once the target has
 * a view. Until then the component stays and the check repeats on each run. MoveSpiderSystem
 * points this at a cage whose view may be added only after a delay.
 */
using Entitas;

namespace Alsanor.Solvovio
{
    public class HandOverSubViewSystem : SolvovioSystem
    {
        protected override int[] GetTypeIds()
        {
            return new[]
                {
                    CId.HandOverSubView
                };
        }

        protected override void Process(Entity item)
        {
            HandOverSubView handOverSubView = item.GetComponent<HandOverSubView>(CId.HandOverSubView);
            IComponentView targetView = handOverSubView.handOverTarget.GetComponent<ViewComponent>(CId.ViewComponent).view;
            // With no view yet, nothing is queued and HandOverSubView is kept, so the hand-over is
            // retried later instead of being lost.
            if(targetView != null)
            {
                ItemEvents events = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
                ItemEvents.Event itemEvent = new ItemEvents.Event()
                {
                    id = ItemEventId.HandOverSubview
                };
                itemEvent.options["targetView"] = targetView;
                events.events.Add(itemEvent);
                
                item.RemoveComponent(CId.HandOverSubView);
            }
        }
    }
}
