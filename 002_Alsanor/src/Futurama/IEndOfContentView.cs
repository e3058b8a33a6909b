/*
 * End-of-content popup that raises close, timer-finished and retry events. It has a caption for
 * when there is a countdown and one for when there is none. It also shows labeled day, hour,
 * minute and second values, a character that can be filled or not, a world background in color or
 * black and white, a TimeSpan countdown and a retry button state.
 */
namespace Alsanor.Futurama
{
	public interface IEndOfContentView : IWireableView
	{
		event System.Action onClose;
		event System.Action onTimerFinished;
		event System.Action onRetry;

		string titleText { set; }
		string countdownCaptionText { set; }
		string noCountdownCaptionText { set; }
		string lowerCaptionText { set; }
		string retryButtonText { set; }
		string daysValueText { set; }
		string daysLabelText { set; }
		string hoursValueText { set; }
		string hoursLabelText { set; }
		string minutesValueText { set; }
		string minutesLabelText { set; }
		string secondsValueText { set; }
		string secondsLabelText { set; }

		void SetCharacter(string character, bool filled);

		void SetWorldBackground(string worldName, bool blackWhite);

		/// <summary>
		/// Takes a TimeSpan, while the day-to-second value texts are also set-only strings, so
		/// callers may fill both.
		/// </summary>
		void SetCountdown(System.TimeSpan countDownTime);

		void SetRetryButtonState(EndOfContentView.RetryButtonState active);
	}
}
