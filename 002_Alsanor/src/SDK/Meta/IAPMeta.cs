/*
 * Static, assignable strings giving the name and version of the iap SDK component.
 */
using UnityEngine;

namespace Alsanor.SDK.Meta {
    public static class IAPMeta
    {
        public static string name = "iap";
        public static string version = "1.5.2-prerelease";
    }
}
