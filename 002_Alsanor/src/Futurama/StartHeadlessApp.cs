/*
 * Last command of the headless app's init. It stamps the ticker's start time with the current
 * epoch time and then refreshes from config. It then has the root context view mediated and raises
 * the "!Init" managed view event, in that order.
 */
using strange.extensions.context.api;
using Alsanor.ThreadSafe;

namespace Alsanor.Futurama
{
    public class StartHeadlessApp : strange.extensions.command.impl.Command
    {
        [Inject]
        public ITimeTicker timeTicker { get; set; }

        [Inject]
        public IContextView view { get; set; }

        [Inject]
        public RefreshFromConfigSignal refreshFromConfig { get; set; }

        [Inject]
        public Alsanor.Strange.Mediators.MediateViewSignal mediateView { get; set; }

        [Inject]
        public ManagedViewEventSignal managedViewEvent { get; set; }

        public override void Execute()
        {
            Log.Info("STARTING APP ...");
            timeTicker.startTime = Time.EpochTime();
            refreshFromConfig.Dispatch();
            mediateView.Dispatch(view);
            managedViewEvent.Dispatch("!Init");
            Log.Info("STARTING APP DONE.");
        }
    }
}
