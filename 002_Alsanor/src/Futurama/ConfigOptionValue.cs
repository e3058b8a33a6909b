/*
 * Holds one string constant, SPIDER, whose value is a single tilde.
 */
namespace Alsanor.Futurama {
  public static class ConfigOptionValue {
    public const string SPIDER = "~";
  }
}
