namespace Dradeto.Alsanor.SDK.Logging
{
	/// <summary>
	/// Differs from Alsanor.Futurama.LogHandler by also taking a SeverityId.
	/// </summary>
	public delegate void LogHandler(string message, SeverityId severity);

}
