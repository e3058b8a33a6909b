/*
 * Log callback that takes only the message text, with no severity attached.
 */
namespace Alsanor.Futurama
{
	public delegate void LogHandler(string message);

}
