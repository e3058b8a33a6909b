/*
 * Detaches the command binder's ReactTo from every cached cross-context signal, so dispatching
 * them no longer triggers this context's commands.
 */
namespace Alsanor.Futurama 
{
    public class UnbindCrossContext : strange.extensions.command.impl.Command 
    {
    	public UnbindCrossContext () {}

        [Inject]
        public ICrossContextSignalCache crossContextSignalCache { get; set; }

        public override void Execute ()
        {
            var signals = crossContextSignalCache.signals;
            foreach (var signal in signals)
            { 
                signal.RemoveListener (commandBinder.ReactTo);
            }
        }
    }
}
