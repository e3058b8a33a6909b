/*
 * Three authentication states: not authenticated, authenticating in progress, and authenticated.
 */
namespace Alsanor.Futurama
{
  public enum AuthState
  {
    NotAuthenticated,
    Authenticating,
    Authenticated
  }
}
