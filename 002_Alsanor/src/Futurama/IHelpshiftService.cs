namespace Alsanor.Futurama
{
	/// <summary>
	/// Wraps Helpshift. The signal that reports count changes is injected through a setter.
	/// </summary>
	public interface IHelpshiftService
	{
		HelpshiftNotificationCountUpdatedSignal helpshiftNotificationCountUpdatedSignal { set; }
		/// <summary>
		/// Number of new replies and notifications
		/// </summary>
		int notificationCount { get; }
		/// <summary>
		/// The flag can be set from outside, so callers can clear it after they handle it.
		/// </summary>
		bool receivedNotification{ get; set; }

		/// <summary>
		/// Init takes the user first, and it must run before the other calls.
		/// </summary>
		void Init(IUser user);
		void ShowFAQ();
		void ShowFeedback();
		void SetLanguage (string langCode);
	}
}
