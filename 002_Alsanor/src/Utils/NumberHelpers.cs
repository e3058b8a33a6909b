using System.Globalization;

namespace Alsanor.Utils
{
	public static class NumberHelpers
	{
		/// <summary>
		/// Groups the digits by three with the given separator, e.g. (1234567, ".") gives
		/// "1.234.567" and (-1500, " ") gives "-1 500".
		/// </summary>
		public static string FormatWithThousandsSeparator(int value, string separator)
		{
			var format = new NumberFormatInfo { NumberGroupSeparator = separator ?? string.Empty, NumberGroupSizes = new[] { 3 } };
			return value.ToString("#,0", format);
		}
	}
}
