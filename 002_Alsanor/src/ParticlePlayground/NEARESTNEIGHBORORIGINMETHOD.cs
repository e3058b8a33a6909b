/*
 * Three origin kinds for nearest neighbor: source point, vector, or transform.
 */
namespace ParticlePlayground
{
  public enum NEARESTNEIGHBORORIGINMETHOD
  {
    SourcePoint,
    Vector3,
    Transform
  }
}
