/*
 * Holds the Unity tracking library's name and version as static read-only strings.
 */
namespace Alsanor.SDK.Meta
{
    public static class Alsanor_Tracking_Unity3D
    {

        public static readonly string name    = "Alsanor.Tracking.Unity3D";
        public static readonly string version = "2.15.0";

    }
}
