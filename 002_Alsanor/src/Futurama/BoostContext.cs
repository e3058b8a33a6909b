/*
 * The two contexts a boost can be used in: in game or pregame.
 */
namespace Alsanor.Futurama
{
  public enum BoostContext
  {
    Ingame,
    Pregame
  }
}
