using UnityEngine;

namespace Alsanor.Solvovio
{
	public class WheelLightsCollectionView : MonoBehaviour
	{
		public WheelLightView[] lights;

		/// <summary>
		/// Equals the number of lights, which WheelView compares with the requested color count.
		/// </summary>
		public int colorCount => lights.Length;

		public void Reset()
		{
			foreach (var wheelLightView in lights)
			{
				wheelLightView.gameObject.SetActive(false);
			}
		}

		public void ActivateColor(ColorId colorId)
		{
			foreach (var wheelLightView in lights)
			{
				// Every light with this color is shown, not only the first one.
				if (wheelLightView.color == colorId)
				{
					wheelLightView.gameObject.SetActive(true);
				}
			}
		}
	}
}
