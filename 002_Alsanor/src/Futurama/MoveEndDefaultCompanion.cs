/*
 * Performs no action at move end for the default companion.
 */
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
    internal class MoveEndDefaultCompanion : Command
    {
        public override void Execute()
        {
        }
    }
}
