/*
 * Static, assignable strings giving the name and version of the is SDK component.
 */
using UnityEngine;

namespace Alsanor.SDK.Meta {
	public static class ISMeta {
		public static string name = "is";
		public static string version = "0.0.5";
	}
}
