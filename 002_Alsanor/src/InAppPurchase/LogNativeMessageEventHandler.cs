/*
 * Callback for native store log lines, carrying a Unity log level.
 */
namespace Alsanor.Services.InAppPurchase
{
	public delegate void LogNativeMessageEventHandler(UnityEngine.LogType level, string message);

}
