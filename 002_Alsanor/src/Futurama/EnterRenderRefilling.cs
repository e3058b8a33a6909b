/*
 * Switches the game phases to RenderRefilling.
 */
namespace Alsanor.Futurama
{
    public class EnterRenderRefilling : EnterPhase
    {
        public override void Execute()
        {
            Enter(PhaseType.RenderRefilling);
        }
    }
}
