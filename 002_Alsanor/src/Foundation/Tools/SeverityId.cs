/*
 * Log severity levels, and a callback that receives a message with its level.
 */
namespace Alsanor.Foundation.Tools
{
  public enum SeverityId {
    NotSet,
    Debug,
    Info,
    Warning,
    Error,
    Silent
  }

  public delegate void LogHandler(string message, SeverityId severity);
}
