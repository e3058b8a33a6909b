namespace Alsanor.Strange.Signals
{
	/// <summary>
	/// Codes a finished flow reports with, e.g. as the step of a tracking funnel.
	/// </summary>
	public static class FinishCode
	{
		/// <summary>
		/// The flow ran through without a technical error.
		/// </summary>
		public const int TECHNICAL_SUCCESS = 0;
	}
}
