
/*
 * Component placing an entity on a conveyor path by index and direction.
 */
namespace Alsanor.Futurama
{
    public class Conveying : FuturamaComponent {

		public ConveyorPath path;
		public int index;
		public int direction;
	}

}
