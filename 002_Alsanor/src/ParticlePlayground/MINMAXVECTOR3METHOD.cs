/*
 * Four methods, rectangular or spherical, each with a linear variant.
 */
namespace ParticlePlayground
{
  public enum MINMAXVECTOR3METHOD
  {
    Rectangular,
    RectangularLinear,
    Spherical,
    SphericalLinear,
  }
}
