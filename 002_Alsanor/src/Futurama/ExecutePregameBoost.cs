/*
 * Runs the pending pregame boost action once and clears it so it cannot run again, or dispatches
 * refilling when no action is set; game start is signalled only when no boosts are activated.
 */
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class ExecutePregameBoost : Command
	{
		[Inject] public IPregameBoost pregameBoost { get; set; }
		[Inject] public HandleRefillingSignal handleRefilling { get; set; }
		[Inject] public GameStartedSignal gameStarted { get; set; }
		
		public override void Execute()
		{
			if (pregameBoost.executeBoostAction != null)
			{
				pregameBoost.executeBoostAction();
				pregameBoost.executeBoostAction = null;
			}
			else
                handleRefilling.Dispatch();
			
			if (pregameBoost.activatedBoosts.Count == 0)
				gameStarted.Dispatch();
		}
	}
}
