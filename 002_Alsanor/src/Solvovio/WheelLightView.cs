using UnityEngine;

namespace Alsanor.Solvovio
{
	/// <summary>
	/// Marks a wheel light with the color it belongs to.
	/// </summary>
	public class WheelLightView : MonoBehaviour
	{
		public ColorId color;
	}
}
