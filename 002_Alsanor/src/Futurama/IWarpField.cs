/*
 * Holds one settable flag telling whether the object should warp.
 */
namespace Alsanor.Futurama
{
public interface IWarpField
    {
        bool shouldWarp {
            get;
            set;
        }
    }
}
