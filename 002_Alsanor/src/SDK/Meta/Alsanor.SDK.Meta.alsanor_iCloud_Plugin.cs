/*
 * Supplies the iCloud utilities' name and version strings, plus an Exclude method that returns
 * immediately without touching the given path.
 */
using System.Collections; using System.Collections.Generic;

namespace Alsanor.SDK.Meta
{
    public static class Alsanor_iCloud_Utils
    {

        public static readonly string name    = "Alsanor.iCloud.Utils";
        public static readonly string version = "0.0.2";

    }
}
namespace Dradeto.Alsanor.iCloud.Utils
{
    public static class IcloudBackup
    {
        public static void Exclude(string fullPath)
        {
            return;
        }
    }
}
