// Stand-in for Particle Playground: the particle event type its delegate (in the repo) names; nothing raises particle events here.
namespace ParticlePlayground
{
	public class PlaygroundEventParticle
	{
	}
}
