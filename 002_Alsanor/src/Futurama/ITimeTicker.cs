/*
 * Ticker contract with a settable int start time, two float deltas, and matching Update and
 * SlowUpdate calls.
 */
namespace Alsanor.Futurama
{
    public interface ITimeTicker
    {
        int startTime { get; set; }
        float delta { get; }
        float deltaSlow { get; }

        void Update(float deltaTime);
        void SlowUpdate(float deltaTime);
    }
}
