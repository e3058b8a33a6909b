/*
 * Component holding a rotation direction and whether rotation is under way.
 */
namespace Alsanor.Futurama
{
    using Entitas;

    internal class Rotating : FuturamaComponent
	{
		public int direction;
		public bool isRotating;
	}
}
