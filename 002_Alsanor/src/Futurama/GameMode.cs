using Alsanor.Coroutines;

namespace Alsanor.Futurama {
  /// <summary>
  /// Init is 0, so a new game mode value starts in Init.
  /// </summary>
  public enum GameMode {
    Init, // tutorial waiting
    Running, // default
    LastHurrah // last hurrah, first state before validation
  }
}
