/*
 * Collects every cell a tile clear could target and dispatches the list to MarkTargets. A cell
 * qualifies when some entity there has hitpoints, is activatable or is a wheel, unless an entity
 * there is destroy-stopping without also being empty. HandleTileClearBoost.IsSelectable applies
 * the same rule.
 */
using System.Collections.Generic;
using strange.extensions.command.impl;
using UnityEngine;

namespace Alsanor.Futurama 
{
    public class ActivateTileClearBoost : ActivateBoost 
    {
		[Inject] public IBoard board { get; set; }
        [Inject] public MarkTargetsSignal markTargets { get; set; }
		
        protected override void Activate() 
        {
            var validIndexList = new List<int>();
            foreach (var index in board.allIndices)
            {
                var targetIsValid = false;
                var itemsAtPosition = board.GetItemsAt(index);
                foreach (var item in itemsAtPosition)
                {
                    if (item.HasAnyComponent(CId.Hitpoints, CId.Activatable, CId.Wheel))
                        targetIsValid = true;
                    // A destroy-stopping entity vetoes the cell even if an earlier entity made it
                    // valid, and the break stops later entities from making it valid again.
                    if (item.HasComponent(CId.DestroyStopping) && !item.HasComponent(CId.Empty))
                    {
                        targetIsValid = false;
                        break;
                    }
                }
                if(targetIsValid)
                    validIndexList.Add(index);
            }
            markTargets.Dispatch(validIndexList);
        }
    }
}
