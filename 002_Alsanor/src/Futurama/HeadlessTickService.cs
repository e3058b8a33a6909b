/*
 * Tick service that only holds its injected update signals; any ticker assigned to it is dropped.
 */
namespace Alsanor.Futurama
{
    public class HeadlessTickService : ITickService
    {
        [Inject]
        public FrameUpdateSignal frameUpdateSignal { get; set; }

        [Inject]
        public SlowUpdateSignal slowUpdateSignal { get; set; }

        public ITimeTicker timeTicker { set { } }
    }
}
