/*
 * Command that moves the game into the RenderBoostAnimation phase.
 */
namespace Alsanor.Futurama
{
	public class EnterRenderBoosts :  strange.extensions.command.impl.Command
	{
		[Inject] public IGamePhases phases { get; set; }
		public override void Execute ()
		{
			phases.Enter (PhaseType.RenderBoostAnimation);
		}
	}
}
