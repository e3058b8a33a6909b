/*
 * Build environment kinds; Unknown is zero, the default for an unset value.
 */
namespace Alsanor.Futurama
{
  public enum BuildEnvironmentTypeId
  {
    Unknown,
    CI,
    Staging,
    Production,
    Adhoc
  }
}
