/*
 * Enumerates last-action kinds; None comes first, so it is the enum's default value.
 */
namespace Alsanor.Futurama
{
    public enum LastActionType
    {
        None,
        Swap,
        UseCompanion,
        UseBoost,
    }
}
