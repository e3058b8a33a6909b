/*
 * Callback type that receives one PlaygroundEventParticle and returns nothing.
 */
namespace ParticlePlayground
{
  using UnityEngine;

  public delegate void OnPlaygroundParticle(PlaygroundEventParticle particle);
}
