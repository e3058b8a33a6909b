/*
 * Static logger that drops messages below MinSeverity and passes the rest to one optional
 * receiver.
 */
namespace Alsanor.Tracking.Tools
{
	public static class Log
	{	
		// A single destination for log subscribers
		public interface ILogReceiver
		{
			void Log(string message, SeverityId severity);
		}
		
		public static ILogReceiver logReceiver = null;
		
		// Parameters
		public enum SeverityId
		{
			/// <summary>
			/// Filtering compares these values, so the order Debug &lt; Info &lt; Warning &lt;
			/// Error must be kept.
			/// </summary>
			Debug = 0,
			Info,
			Warning,
			Error
		}
		
		/// <summary>
		/// The default of Warning drops Debug and Info; setting it to Debug lets every message
		/// through.
		/// </summary>
		public static SeverityId MinSeverity = SeverityId.Warning;

		// Public functions

		public static void Error(string message)
		{
			HandleLog(message, SeverityId.Error);
		}
		
		public static void Warning(string message)
		{
			HandleLog(message, SeverityId.Warning);
		}
		
		public static void Info(string message)
		{
			HandleLog(message, SeverityId.Info);
		}

		public static void Debug(string message)
		{
			HandleLog(message, SeverityId.Debug);
		}

		private static void HandleLog(string message, SeverityId severity)
		{
			// For example, Info (1) is below Warning (2), so it returns here without reaching the
			// receiver.
			if(severity < MinSeverity)
				return;

			WriteToConsole(message);
			HandleLogReceiver(message, severity);
		}
		
		private static void WriteToConsole(string message)
		{
		}
		
		// Receiver
		private static void HandleLogReceiver(string message, SeverityId severity)
		{
			// A null receiver is skipped, so logging works before any receiver has been assigned.
			if(logReceiver != null) {
				logReceiver.Log(message, severity);
			}
		}
	}
}
