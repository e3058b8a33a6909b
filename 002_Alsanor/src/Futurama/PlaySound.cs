/*
 * Component requesting an audio clip by id, with a float delay.
 */
using Alsanor.Futurama.Audio;

namespace Alsanor.Futurama
{
    public class PlaySound : FuturamaComponent
	{
        public PlaySound() {}

        public AudioId audioId { get; set; }
        public float delay { get; set; }
    }
}
