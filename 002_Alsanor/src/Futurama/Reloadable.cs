/*
 * Component listing component ids in componentIdsToReload.
 */
using Entitas;

namespace Alsanor.Futurama
{
	internal class Reloadable : FuturamaComponent
	{
		public int[] componentIdsToReload;
	}
}
