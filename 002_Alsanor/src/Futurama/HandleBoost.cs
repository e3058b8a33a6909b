/*
 * Base command for a tap on a cell while a boost waits for input. A negative or unselectable index
 * is ignored. Tapping an already selected cell deselects it and removes it from the input. Any
 * other valid tap adds the cell, and once the boost reports its input complete, the boost's action
 * is accepted. MoveTo packs a move into MoveItemData for subclasses, and HandleBoostWithoutInput
 * accepts every non-negative index.
 */
using Entitas;
using strange.extensions.command.impl;
using UnityEngine;

namespace Alsanor.Futurama 
{
    public abstract class HandleBoost : Command 
    {
        [Inject] public int index { get; set; }
				
		[Inject] public IBoost boost { get; set; }
		[Inject] public IBoard board { get; set; }
		[Inject] public SetSelectionSignal setSelection { get; set; }
		[Inject] public MoveItemToSignal moveItemTo { get; set; }
		
        /// <returns>true, if it's possible to select this tile as target for the boost in its current state</returns>
        protected abstract bool IsSelectable(int index);
		
        public override void Execute() 
        {
            // The negative check comes first, so IsSelectable is never called with a negative
            // index.
            if (index < 0 || !IsSelectable(index)) return;
			
            if (boost.IsSelected(index))
            {
                AddSelectionLayer(index, false);
                boost.RemoveInput(index);
            }
            else
            {
                SelectInput();
                if (boost.isInputComplete)
                {
                    // Completeness is checked only after adding input, so the tap that fills the
                    // last slot triggers the action.
                    boost.AcceptAction();
                }
            }
        }
				
        private void SelectInput()
		{
		    boost.AddInput(index);
		    AddSelectionLayer(index, true);
		}
		
		protected void MoveTo(Entity item, int targetIndex, float duration, bool shoudldBounce = false)
		{
		    var moveData = new MoveItemData
			{
			    duration = duration,
			    item = item,
			    targetIndex = targetIndex,
			    shouldBounce = shoudldBounce,
			};
			moveItemTo.Dispatch(moveData);
		}

		protected void AddSelectionLayer(int itemIndex, bool selected = false)
        {
            setSelection.Dispatch(itemIndex, selected);
        }
    }
	
	public class HandleBoostWithoutInput : HandleBoost
	{
	    protected override bool IsSelectable(int index)
	    {
	        return true;
	    }
	}
}
