/*
 * Enumerates projectile kinds, with explicit values zero and one.
 */
namespace Alsanor.Futurama
{
    public enum ProjectileType
    {
        Hand = 0,
        Rocket = 1
    }
}
