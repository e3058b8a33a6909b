/*
 * Kinds of in-game message; None is zero, the default value.
 */
namespace Alsanor.Futurama {
  public enum GameMessageType {
    None,
    Cascade,
    Celebration,
    Hint,
    Companion,
    Reshuffle,
  }
}
