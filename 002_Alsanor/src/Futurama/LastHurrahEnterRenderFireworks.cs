/*
 * Dispatches AddScoreTextsSignal first and only then enters the LastHurrahRenderFireworks phase.
 */
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class LastHurrahEnterRenderFireworks : Command
	{
		[Inject] public AddScoreTextsSignal addScoreText { get; set; }
		[Inject] public IGamePhases phases { get; set; }

		public override void Execute()
		{
			addScoreText.Dispatch();
			phases.Enter(PhaseType.LastHurrahRenderFireworks);
		}
	}
}
