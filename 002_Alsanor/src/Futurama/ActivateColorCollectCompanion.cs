/*
 * Runs a companion that clears every cell of one color. The color is taken from the item at the
 * activated index. The solvable colors are gathered through a signal into a map of color to
 * indices. Every layer at each of that color's indices is hit, a lightning bolt effect is shown,
 * and the neighbors are hit in Rainbow mode. After that the shared activation bookkeeping runs.
 * When the activated item has no color, nothing happens at all.
 */
using System.Collections.Generic;
using Entitas;

namespace Alsanor.Futurama
{
    public class ActivateColorCollectCompanion : ActivateCompanion
    {
        [Inject] public HitAllLayersSignal hitAllLayers { get; set; }
        [Inject] public HitNeighborsSignal hitNeighbors { get; set; }
        [Inject] public ShowLightningBoltEffectSignal showLightningBoltEffectSignal { get; set; }
        [Inject] public FindSolvableColorsSignal findSolveableColors { get; set; }
        
        public override void Execute()
        {
            if (HasColor(activatedIndex))
            {
                var item = board.GetItemAt(LayerId.Items, activatedIndex);
                var colorId = item.GetComponent<ItemColor>(CId.ItemColor).id;
                IDictionary<ColorId, IList<int>> indices = new Dictionary<ColorId, IList<int>>();
                // The signal fills the map passed in, so the map must exist before the dispatch.
                findSolveableColors.Dispatch(indices, false);
                
                foreach (var index in indices[colorId])
                {
                    hitAllLayers.Dispatch(index, false);
                }
                
                showLightningBoltEffectSignal.Dispatch(ItemEventId.ElectricBolt, item, 
                    (List<int>)indices[colorId], colorId);
                
                hitNeighbors.Dispatch(indices[colorId], false, HitNeighbors.Mode.Rainbow);
                
                // These run only after all hits are dispatched, so the companion is spent only
                // when it had a target.
                ActivatedCompanion();
                EnterRenderCompanionActivation();
            }
        }
    }
}
