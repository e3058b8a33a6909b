/*
 * Switches a running companion to charging once its remaining moves reach zero.
 */
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
    internal class MoveEndCompanion : Command
    {
        [Inject] public ICompanion companion { get; set; }

        public override void Execute()
        {
            if (companion.remainingMoves == 0 && companion.state == CompanionState.Running)
            {
                companion.state = CompanionState.Charging;
            }
        }
    }
}
