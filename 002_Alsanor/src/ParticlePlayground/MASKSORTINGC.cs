/*
 * Mask ordering options; Linear is zero here, unlike in TARGETSORTINGC.
 */
namespace ParticlePlayground
{
  public enum MASKSORTINGC
  {
    Linear,
    Reversed,
    Scrambled,
  }
}
