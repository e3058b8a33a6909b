/*
 * Sorts the activated pregame boosts in place. When ColorSort is among them, it dispatches the
 * color-sort signal once; other boost types trigger nothing here.
 */
using System;

namespace Alsanor.Futurama 
{
	public class PreparePregameBoosts : strange.extensions.command.impl.Command
	{
		public PreparePregameBoosts(){}

		[Inject] public IPregameBoost pregameBoost { get; set; }
        [Inject] public HandleColorSortSignal handleColorSort { get; set; }
        public override void Execute () 
        {
        	pregameBoost.activatedBoosts.Sort ();
        	if (pregameBoost.activatedBoosts.Contains (BoostType.ColorSort))
        		handleColorSort.Dispatch ();
		}
	}
}
