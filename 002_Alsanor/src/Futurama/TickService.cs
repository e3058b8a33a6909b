/*
 * Drives per-frame and slower periodic work from LateUpdate: each frame it advances the optional
 * time ticker and fires the frame signal, and after more than 0.2 seconds of accumulated frame
 * time it passes the elapsed total to the ticker's SlowUpdate and the slow signal.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
    public class TickService : MonoBehaviour, ITickService
    {
        const float SLOW_UPDATE_INTERVAL = 0.2f;

        float _currentSlowUpdateDelay;

        public ITimeTicker timeTicker { private get; set; }

        public FrameUpdateSignal frameUpdateSignal { get; set; }
        public SlowUpdateSignal slowUpdateSignal { get; set; }

        void LateUpdate()
        {
            if (timeTicker != null)
            {
                timeTicker.Update(Time.deltaTime);
            }

            if (frameUpdateSignal != null)
            {
                frameUpdateSignal.Dispatch();
            }

            // Time only accumulates while slowUpdateSignal is set, so without it the ticker's
            // SlowUpdate never runs either.
            if (slowUpdateSignal != null)
            {
                _currentSlowUpdateDelay += Time.deltaTime;

                if (_currentSlowUpdateDelay > SLOW_UPDATE_INTERVAL)
                {
                    if (timeTicker != null)
                    {
                        timeTicker.SlowUpdate(_currentSlowUpdateDelay);
                    }

                    slowUpdateSignal.Dispatch(_currentSlowUpdateDelay);
                    _currentSlowUpdateDelay = 0;
                }
            }
        }
    }
}
