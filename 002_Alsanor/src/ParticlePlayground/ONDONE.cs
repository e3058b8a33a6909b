/*
 * What to do when done: inactivate (zero, the default) or destroy.
 */
namespace ParticlePlayground
{
  using UnityEngine;

  public enum ONDONE
  {
    Inactivate,
    Destroy
  }
}
