/*
 * Ends boost selection: it hides the boost bubble, sends a deselect for each index that the
 * boost's selectedIndices enumerator yields, and then resets the boost.
 */
using strange.extensions.command.impl;
using UnityEngine;

namespace Alsanor.Futurama 
{
    public class ResetBoostSelection : Command 
    {
        [Inject] public IBoost boost { get; set; }
        [Inject] public ShowBoostBubbleSignal showBoostBubble { get; set; }
		[Inject] public SetSelectionSignal setSelection { get; set; }
				
        public override void Execute()
        {
            showBoostBubble.Dispatch(false, BoostType.None);
			
			var selectedIndices = boost.selectedIndices;
			while (selectedIndices.MoveNext())
			{
				setSelection.Dispatch(selectedIndices.Current, false);
			}
            boost.Reset();
        }
    }
}
