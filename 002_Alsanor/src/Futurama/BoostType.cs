/*
 * Boost kinds; None is the zero value, so an unset BoostType field reads as None.
 */
namespace Alsanor.Futurama
{
  public enum BoostType
  {
    None,
    TileClear,
    Hailstorm,
    ItemSwap,
    GemSort,
    CompanionCharge,
    HitAllItems,
    SuperDroneDelivery,
    ColorSort,
    SuperDroneBulletBombRainbow,
    PrechargeCompanion,
    RainbowDaysEvent,
    ExtraMoves,
    ClimberContinue,
    ExtraHealth
  }
}
