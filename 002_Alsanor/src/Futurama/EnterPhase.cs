/*
 * Base command for phase switches: Execute does nothing, and subclasses call Enter to pass a phase
 * to the game phases.
 */
namespace Alsanor.Futurama
{
    public class EnterPhase : strange.extensions.command.impl.Command
    {
        [Inject]
        public IGamePhases phases { get; set; }

        public override void Execute()
        {
        }

        protected void Enter(PhaseType type)
        {
            phases.Enter(type);
        }
    }
}
