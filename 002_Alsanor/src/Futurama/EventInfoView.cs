/*
 * Holds the event info popup's Unity view and a marker component. EventInfoPanelView tags a child
 * panel with the event type it belongs to. EventInfoView exposes write-only label setters and an
 * onClose event, and its Setup shows only the panels tagged with the requested type.
 */
using System;
using TMPro;
using UnityEngine;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Set eventType in the editor. Setup compares it against the current event.
	/// </summary>
	public class EventInfoPanelView : MonoBehaviour
	{
		public EventTypeId eventType;
	}

	public class EventInfoView : WireableView, IEventInfoView
	{
		public TextMeshProUGUI titleLabel;
		public TextMeshProUGUI buttonLabel;
		public TextMeshProUGUI descriptionLabel;
		public TextMeshProUGUI countdownCaption;
		public TextMeshProUGUI daysValue;
		public TextMeshProUGUI daysLabel;
		public TextMeshProUGUI hoursValue;
		public TextMeshProUGUI hoursLabel;
		public TextMeshProUGUI minutesValue;
		public TextMeshProUGUI minutesLabel;
		public TextMeshProUGUI secondsValue;
		public TextMeshProUGUI secondsLabel;
		public TextMeshProUGUI movesLabel;
		public TextMeshProUGUI lastHurrahMultiplierLabel;
		public GameObject eventInfoPanelContainer;

		/// <summary>
		/// Starts as a no-op, so OnClose works without subscribers.
		/// </summary>
		private Action _onClose = () => { };

		public event Action onClose
		{
			add { _onClose += value; }
			remove { _onClose -= value; }
		}

		public string titleText
		{
			set { titleLabel.text = value; }
		}

		public string buttonText
		{
			set { buttonLabel.text = value; }
		}

		public string descriptionText
		{
			set { descriptionLabel.text = value; }
		}

		public string countdownCaptionText
		{
			set { countdownCaption.text = value; }
		}

		public string daysValueText
		{
			set { daysValue.text = value; }
		}

		public string daysLabelText
		{
			set { daysLabel.text = value; }
		}

		public string hoursValueText
		{
			set { hoursValue.text = value; }
		}

		public string hoursLabelText
		{
			set { hoursLabel.text = value; }
		}

		public string minutesValueText
		{
			set { minutesValue.text = value; }
		}

		public string minutesLabelText
		{
			set { minutesLabel.text = value; }
		}

		public string secondsValueText
		{
			set { secondsValue.text = value; }
		}

		public string secondsLabelText
		{
			set { secondsLabel.text = value; }
		}

		public string movesLabelText
		{
			set { movesLabel.text = value; }
		}

		/// <summary>
		/// The mediator only writes this for the HurrahMoreScore event type.
		/// </summary>
		public string lastHurrahText
		{
			set
			{
				lastHurrahMultiplierLabel.text = value;
			}
		}

		/// <summary>
		/// Inactive children are searched too, so a panel hidden by an earlier call can be shown
		/// again. Every matching panel is shown; if none match, all are hidden.
		/// </summary>
		public void Setup(EventTypeId eventType)
		{
			foreach (var item in eventInfoPanelContainer.GetComponentsInChildren<EventInfoPanelView>(true))
			{
				item.gameObject.SetActive(item.eventType == eventType);
			}
		}

		public void OnClose()
		{
			_onClose();
		}
    }
}
