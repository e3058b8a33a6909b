/*
 * Switches to ReceivingInput, and only after that runs the recycle system.
 */
namespace Alsanor.Futurama
{
    public class EnterReceivingInput : EnterPhase
    {
        [Inject]
        public RecycleSystem recycler { get; set; }

        public override void Execute()
        {
            Enter(PhaseType.ReceivingInput);
            recycler.Execute();
        }
    }
}
