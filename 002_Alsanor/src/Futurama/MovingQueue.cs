/*
 * Component holding a queue of Moving tweens, created empty.
 */
namespace Alsanor.Futurama
{
    using System.Collections.Generic;
    using Entitas;

    public class MovingQueue : FuturamaComponent
	{
		public MovingQueue() {
			queue = new Queue<Moving>();
		}

		public Queue<Moving> queue { get; set; }
	}
}
