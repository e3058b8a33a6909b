/*
 * Shared timings of the drone delivery effect, giving each drone's impact time and full duration.
 */
namespace Alsanor.Futurama {
    public static class SuperDroneDeliveryEffectTiming {

        public static float INITIAL_DELAY = 0.5f;

        public static float JITTER = 0.2f;

        public static float FLIGHT_DURATION = 1f;
        public static float BEAM_DURATION = 1f;

        public static float GetDelayForImpact(int impactIndex)
        {
            // For index 0: 0.5 + 0.2 × 1 + 1 = 1.7 s; the full duration adds 2 s, giving 3.7 s.
            return INITIAL_DELAY + JITTER * (impactIndex + 1) + FLIGHT_DURATION;
        }

        public static float GetFullDuration(int index)
        {
            return GetDelayForImpact(index) + BEAM_DURATION + FLIGHT_DURATION;
        }

    }
}
