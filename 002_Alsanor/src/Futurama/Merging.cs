/*
 * Component holding a single integer index for merging.
 */
namespace Alsanor.Futurama
{
    using Entitas;

    public class Merging : FuturamaComponent
	{
		public Merging() {}

		public int index { get; set; }
	}
}
