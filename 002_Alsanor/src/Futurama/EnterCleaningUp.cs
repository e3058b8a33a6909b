/*
 * Command that enters the CleaningUp phase through the inherited Enter method.
 */
using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
    public class EnterCleaningUp : EnterPhase
    {
        public override void Execute()
        {
            Enter(PhaseType.CleaningUp);
        }
    }
}
