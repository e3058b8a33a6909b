using UnityEngine;

namespace Alsanor.Futurama
{
	/// <summary>
	/// The extra audio items of a world, carried by a resource or an asset bundle.
	/// </summary>
	public class AudioBundleV1 : MonoBehaviour
	{
		public AudioItemV1[] audioMap;
	}
}
