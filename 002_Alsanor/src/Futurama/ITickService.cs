/*
 * Tick service contract that takes an injected time ticker and exposes frame and slow update
 * signals.
 */
namespace Alsanor.Futurama
{
    public interface ITickService
    {
        ITimeTicker timeTicker { set; }

        FrameUpdateSignal frameUpdateSignal { get; set; }
        SlowUpdateSignal slowUpdateSignal { get; set; }
    }
}
