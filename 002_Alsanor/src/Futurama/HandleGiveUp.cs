/*
 * Treats giving up as a lost match, forwarding to match-end handling with a score of -1.
 */
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class HandleGiveUp : Command
	{
		[Inject] public HandleMatchEndSignal handleMatchEnd { get; set; }

		public override void Execute()
		{
			handleMatchEnd.Dispatch(LastRoundStatistics.Result.Lost, -1);
		}
	}
}
