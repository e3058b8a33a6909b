/*
 * Runs one frame: it executes every queued command until the queue is empty, then updates the game
 * phases.
 */
namespace Alsanor.Futurama
{
    public class ExecuteFrameUpdate : strange.extensions.command.impl.Command
    {
        [Inject]
        public IGamePhases phases { get; set; }

        [Inject]
        public ICommandQueue commandQueue { get; set; }

        public override void Execute()
        {
            while (commandQueue.HasNext())
            {
                commandQueue.ExecuteNext();
            }

            phases.Update();
        }
    }
}
