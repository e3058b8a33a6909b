/*
 * Component holding a single string id for a connection.
 */
using Entitas;

namespace Alsanor.Futurama
{
	public class Connection : FuturamaComponent
	{
		public string id;
	}
}
