using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Utils
{
	/// <summary>
	/// Activation button of the companion: shown and hidden, enabled for taps, highlighted when the
	/// companion is ready, and marked while an event is running.
	/// </summary>
	public class CompanionButtonView : MonoBehaviour
	{
		public Button button;
		public Image buttonImage;
		public Image buttonImagePressed;
		public GameObject readyHighlight;
		public GameObject eventMarker;

		public void Show()
		{
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		public void ToggleEnabledState(bool enabled)
		{
			button.interactable = enabled;
		}

		public void ActivateButton(bool active)
		{
			if (readyHighlight != null)
			{
				readyHighlight.SetActive(active);
			}
		}

		public void SetEventActive(bool active)
		{
			if (eventMarker != null)
			{
				eventMarker.SetActive(active);
			}
		}
	}
}
