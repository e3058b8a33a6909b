/*
 * Static, assignable strings giving the name and version of the ea SDK component.
 */
using UnityEngine;

namespace Alsanor.SDK.Meta {
    public static class EAMeta
    {
        public static string name = "ea";
        public static string version = "0.6.9-prerelease";
    }
}
