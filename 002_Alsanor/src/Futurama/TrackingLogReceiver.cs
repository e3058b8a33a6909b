/*
 * Forwards messages from the tracking SDK's logger to the game's Log class, mapping each
 * SeverityId to the matching log level.
 */
using Dradeto.Alsanor.SDK.Logging;

namespace Alsanor.Futurama
{
    public class TrackingLogReceiver
    {
        public static void Log(string message, SeverityId severity)
        {
            // Any SeverityId value other than these four is dropped without logging.
            switch (severity)
            {
                case SeverityId.Debug:
                    Alsanor.Futurama.Log.Debug(message);
                    break;
                case SeverityId.Info:
                    Alsanor.Futurama.Log.Info(message);
                    break;
                case SeverityId.Warning:
                    Alsanor.Futurama.Log.Warning(message);
                    break;
                case SeverityId.Error:
                    Alsanor.Futurama.Log.Error(message);
                    break;
            }
        }
    }
}
