/*
 * Maps a LayerId to a string through a single Get method.
 */
namespace Alsanor.Futurama
{
	public interface ILayerMap
	{
		string Get (LayerId layerId);
	}
}
