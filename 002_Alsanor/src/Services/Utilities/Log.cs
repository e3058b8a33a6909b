/*
 * Static logging facade: each of the four level methods passes its message and severity to
 * HandleLog, which calls WriteToConsole and then hands the message to logReceiver if one is set.
 */
using System.Diagnostics;

namespace Alsanor.Services.Utilities
{
    public static class Log
    {
        public interface ILogReceiver
        {
            void Log(string message, SeverityId severity);
        }

        /// <summary>
        /// Declared from Debug to Error, so their numeric values run 0 to 3.
        /// </summary>
        public enum SeverityId
        {
            Debug,
            Info,
            Warning,
            Error
        }

        /// <summary>
        /// Null by default, and while it is unset HandleLogReceiver forwards nothing; assign it to
        /// route messages elsewhere.
        /// </summary>
        public static ILogReceiver logReceiver;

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

        static void HandleLog(string message, SeverityId severity)
        {
            WriteToConsole(message);
            HandleLogReceiver(message, severity);
        }

        static void WriteToConsole(string message)
        {
        }

        static void HandleLogReceiver(string message, SeverityId severity)
        {
            if ( logReceiver != null )
                logReceiver.Log(message, severity);
        }
    }
}
