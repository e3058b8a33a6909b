/*
 * Dispatches a combo search and dissolve with the flag set to true.
 */
using strange.extensions.command.impl;
using strange.extensions.injector.api;

namespace Alsanor.Solvovio
{
	public class HandleMagnetoAnimationDone : Command
	{
		[Inject]
		public FindAndDissolveCombosSignal findAndDissolveCombos { get; set; }

		public override void Execute()
		{
			findAndDissolveCombos.Dispatch(true);
		}
	}
}
