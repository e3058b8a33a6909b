/*
 * Threading option enums at three levels; only ThreadMethodLocal has Inherit, at zero, so local
 * settings default to inheriting.
 */
namespace ParticlePlayground
{
  public enum ThreadMethod
  {
    NoThreads,
    OnePerSystem,
    OneForAll,
    Automatic
  }

  public enum ThreadMethodComponent
  {
    InsideParticleCalculation,
    OnePerSystem,
    OneForAll
  }

  public enum ThreadMethodLocal
  {
    Inherit,
    NoThreads,
    OnePerSystem,
    OneForAll
  }

  public enum TrackingMethod
  {
    ManipulatorId,
    ParticleId
  }
}
