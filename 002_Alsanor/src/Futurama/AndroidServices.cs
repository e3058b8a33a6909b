using strange.extensions.signal.impl;
using UnityEngine;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Dispatches onBackButtonPressed on each frame the hardware back button goes down; Unity
	/// reports that button as the Escape key.
	/// </summary>
	public class AndroidServices : MonoBehaviour, IAndroidServices
	{
		public Signal onBackButtonPressed { get; set; }

		private void Update()
		{
			if (onBackButtonPressed != null && Input.GetKeyDown(KeyCode.Escape))
			{
				onBackButtonPressed.Dispatch();
			}
		}
	}
}
