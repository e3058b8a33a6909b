/*
 * Holds the app's version string and compares dot-separated version strings element by element as
 * integers.
 */
using System;
using System.Linq;

namespace Alsanor.Futurama {
	public class AppVersion {
		public const string VERSION = "1.12.0";
		public const char SEPARATOR = '.';

		public static int Compare (string versionA, string versionB)
		{
			var elementsVersionA = versionA.Split (SEPARATOR);
			var elementsVersionB = versionB.Split (SEPARATOR);

			Log.Assert (elementsVersionA.Count () == elementsVersionB.Count (), "AppVersion::Compare : Versions must have same length", versionA + " / " + versionB);

			var res = 0;

			for (int i = 0; i < elementsVersionA.Length && i < elementsVersionB.Length; i++) {
				int elementA, elementB;
				// An element that fails to parse counts as 0, because TryParse sets its out value
				// to 0 on failure.
				int.TryParse (elementsVersionA [i], out elementA);
				int.TryParse (elementsVersionB [i], out elementB);

				// The first differing element decides the result: "1.12.0" against "1.9.5"
				// compares 12 with 9 and returns a positive value, while equal versions return 0.
				res = elementA.CompareTo (elementB);
				if (res != 0) {
					break;
				}
			}

			return res;
		}
	}
}
