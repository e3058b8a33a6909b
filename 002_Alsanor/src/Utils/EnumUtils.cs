/*
 * Enum helpers: ParseEnum ignores case and throws ArgumentException for unknown names, and T must
 * be an enum type.
 */
using System;
using System.Collections.Generic;

namespace Alsanor.Utils
{
	public static class EnumUtils
	{
		public static T ParseEnum<T>(this string value) {
			return (T) Enum.Parse(typeof(T), value, true);
		}

		public static List<string> EnumToStringList<T>() {
			return new List<string>(Enum.GetNames(typeof(T)));
		}

        public static T[] GetValues<T>() {
            return (T[])Enum.GetValues(typeof(T));
        }
	}
}
