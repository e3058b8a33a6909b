/*
 * Event info popup with a close event, set-only texts and a countdown, set up from an event type.
 */
namespace Alsanor.Futurama
{
	public interface IEventInfoView : IWireableView
	{
		event System.Action onClose;

		string titleText { set; }
		string buttonText { set; }
		string descriptionText { set; }
		string countdownCaptionText { set; }
		string daysValueText { set; }
		string daysLabelText { set; }
		string hoursValueText { set; }
		string hoursLabelText { set; }
		string minutesValueText { set; }
		string minutesLabelText { set; }
		string secondsValueText { set; }
		string secondsLabelText { set; }
		/// <summary>
		/// The moves and last-hurrah labels sit next to the countdown texts, so one setup may need
		/// all of them.
		/// </summary>
		string movesLabelText { set; }
		string lastHurrahText { set; }

		void Setup(EventTypeId eventType);
	}
}
