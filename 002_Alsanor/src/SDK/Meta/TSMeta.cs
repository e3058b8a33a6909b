/*
 * Static, assignable strings giving the name and version of the ts SDK component.
 */
using UnityEngine;

namespace Alsanor.SDK.Meta {
	public static class TSMeta {
		public static string name = "ts";
		public static string version = "1.2.6";
	}
}
