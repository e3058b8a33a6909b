/*
 * Id enums for characters and colors, each member with an explicit number so its integer value
 * stays fixed if members are reordered.
 */
namespace Alsanor.Futurama
{

  /// <summary>
  /// Default is 0, the value of an unset field; members from 30 to 46, and 48, join a name with a
  /// world number.
  /// </summary>
  public enum CharacterId
  {
    Default = 0,
    Farnsworth = 1,
    Fry = 2,
    Zapp = 3,
    Bender = 4,
    Leela = 5,
    Nixon = 6,
    Hermes = 7,
    Amy = 8,
    Zoidberg = 9,
    Lrrr = 10,
    Nibbler = 11,
    Kif = 12,
    Calculon = 13,
    MomazonDrone = 14,
    ArmoredDrone = 15,
    Neutral = 16,
    RobotDevil = 17,
    Clamps = 18,
    Mom = 19,
    Roberto = 20,
    Wernstrom = 21,
    Ndnd = 22,
    Cubert = 23,
    Morte = 24,
    Walt = 25,
    Rusty = 26,
    Brain = 27,
    ArmoredDrone_2 = 28,
    MomBoss = 29,

    RobotDevilWorld14 = 30,
    LeelaWorld14 = 31,
    FryWorld15 = 32,
    RobertoWorld15 = 33,
    BenderWorld16 = 34,
    CalculonWorld16 = 35,
    MomWorld17 = 36,
    HermesWorld17 = 37,
    WaltWorld17 = 38,
    BenderWorld17 = 39,
    FryWorld17 = 40,
    LeelaWorld17 = 41,
    IgnerWorld17 = 42,
    BenderWorld18 = 43,
    NibblerWorld18 = 44,
    FarnsworthWorld19 = 45,
    WernstromWorld19 = 46,

    Leo = 47,
    AmyWorld20 = 48,
  }

  /// <summary>
  /// Color0 to Color5 take 0 to 5; None and the special values follow from 6 to 10.
  /// </summary>
  public enum ColorId
  {
    Color0 = 0,
    Color1 = 1,
    Color2 = 2,
    Color3 = 3,
    Color4 = 4,
    Color5 = 5,
    None = 6,
    Random = 7,
    Attack = 8,
    Zombie = 9,
    Camouflage = 10,
  }
}
