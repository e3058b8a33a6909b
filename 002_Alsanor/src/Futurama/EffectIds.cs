/*
 * Ids for visual effects, and the scope an effect view is placed in.
 */
namespace Alsanor.Futurama
{
  public enum EffectId
  {
    None = 0,
    Bullet,
    Bomb,
    Hint,

    Dissolve,
    IdleBomb,
    IdleBullet,
    IdleRainbow,
    IdleDoubleBomb,
    IdleBulletStar,
    IdleBulletBomb,
    IdleDoubleRainbow,
    TriggeredBomb,
    TriggeredBullet,
    TriggeredRainbow,
    TriggeredDoubleBomb,
    TriggeredBulletStar,
    TriggeredBulletBomb,
    TriggeredDoubleRainbow,
    DoubleBomb,
    Rainbow,
    DoubleRainbow,
    Score,
    CageRemove,
    GemMerge,
    RainbowRay,
    SupergemMerge,
    BoostTileClear,
    FlyingItem,
    SelectedItem,
    DeselectedItem,
    /// <summary>
    /// DeselectedItem is implicitly 30, so this explicit 33 leaves 31 and 32 unused, and later
    /// members count on from it, for example CannonShooting is 34.
    /// </summary>
    BlackHole = 33,
    CannonShooting,
    Swipe,
    HailstormEffect,
    ColorBucketEffect,
    BulletStarCompanionSpawn,
  }

  public enum EffectViewScope
  {
    Default,
    Nested,
    Global
  }
}
