/*
 * Login state in three steps: logged out, logging in, logged in.
 */
using UnityEngine.SocialPlatforms;

namespace Alsanor.Futurama
{
  public enum FacebookState
  {
    LoggedOut,
    LoggingIn,
    LoggedIn
  }
}
