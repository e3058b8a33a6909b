using UnityEngine;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Frames-per-second display of the developer menu; the menu only looks for it to tell whether it is shown.
	/// </summary>
	public class HUDFPS : MonoBehaviour
	{
	}
}
