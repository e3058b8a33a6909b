/*
 * Float constants for hailstorm effect timing: start delay, stopping time and movement speed.
 */
namespace Alsanor.Futurama {
  public static class HailstormEffectTiming {
    public const float INITIAL_MOVEMENT_DELAY = 0.2f;
    public const float STOPING_TIME = 0.75f;
    public const float MOVEMENT_SPEED = 800f;
  }
}
