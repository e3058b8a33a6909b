/*
 * Sums the tile clear effect's flight and explosion times, 2 s with the default values.
 */
namespace Alsanor.Futurama
{
    public static class TileClearEffectTiming
    {
        public static float FLIGHT_DURATION = 1f;
        public static float EXPLOSION_DURATION = 1f;

        public static float GetFullDuration()
        {
            return FLIGHT_DURATION + EXPLOSION_DURATION;
        }
    }
}
