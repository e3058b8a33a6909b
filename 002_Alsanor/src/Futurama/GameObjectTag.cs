/*
 * String constants for GameObject tag names; Unity matches tags exactly, so each value must equal
 * the tag name defined in the project.
 */
namespace Alsanor.Futurama {
  public static class GameObjectTag {
    public const string SERVICES = "Services";
    public const string INTRO_ANIMATION = "IntroAnimation";
    public const string UICamera = "UICamera";
    public const string MAINCamera = "MainCamera";
    public const string TileClearStart = "TileClearStart";
    public const string HailstormStart = "HailstormStart";
    public const string SuperdroneDeliveryStart = "SuperdroneDeliveryStart";
    public const string UIRoot = "UIRoot";
  }
}
