/*
 * Event type ids with fixed explicit values from 0 to 13; None is 0 and so the default of an unset
 * field.
 */
namespace Alsanor.Futurama
{
  public enum EventTypeId {
    None = 0,
    DoubleAdSpinReward = 1,
    DoubleExtraMoves = 2,
    ShorterLivesRefillDuration = 3,
    DoubleCompanionCharge = 4,
    BoomBoomBombs = 5,
    UeberDoomlivery = 6,
    DoubleMeal = 7,
    RainbowDays = 8,
    HurrahMoreScore = 9,
    ExtraMoves = 10,
    DoubleCollectionRewards = 11,
    DoubleCards = 12,
    MoreCardsPerDay = 13
  }
}
