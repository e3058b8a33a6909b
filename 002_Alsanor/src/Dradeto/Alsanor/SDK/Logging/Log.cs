namespace Dradeto.Alsanor.SDK.Logging
{
	/// <summary>
	/// The SDK's log: whoever subscribes to OnLog receives each line the SDK logs, with its
	/// severity.
	/// </summary>
	public static class Log
	{
		public static event LogHandler OnLog;
	}
}
