/*
 * Every frame gives each image a white tint with a new random alpha between 0 and about 0.125
 * (32/256), which makes the images flicker.
 */
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Utils;

namespace Alsanor.Futurama
{

	public class FirstSessionScanlines : MonoBehaviour
	{

		public Image[] images;

		// Update is called once per frame
		void Update () 
		{
			float alpha = SeededRandom.NextInt(0, 32) / 256f;
			foreach (var e in images)
			{
				e.color = new Color(1,1,1,alpha);
			}
		}
	}
}
