/*
 * Enters the LastHurrahCleanUp phase through IGamePhases and does nothing else when executed.
 */
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
    public class LastHurrahEnterCleanup : Command
    {
        [Inject] public IGamePhases phases { get;  set; }

        public override void Execute()
        {
            phases.Enter(PhaseType.LastHurrahCleanUp);
        }
    }
}
