/*
 * String helpers for changing the first letter's case and parsing integers with a fallback.
 */
namespace Alsanor.Utils
{
	public static class StringExtensions
	{
		public static string UppercaseFirst(this string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return string.Empty;
			}
			return char.ToUpper(value[0]) + value.Substring(1);
		}

		public static string LowercaseFirst(this string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return string.Empty;
			}
			return char.ToLower(value[0]) + value.Substring(1);
		}

		/// <summary>
		/// int.TryParse sets result to 0 on failure, so defaultValue is reassigned; null or "12a"
		/// yields defaultValue.
		/// </summary>
		public static int ToInteger(this string value, int defaultValue = 0)
		{
			int result = defaultValue;
			if (!int.TryParse(value, out result))
			{
				result = defaultValue;
			}
			return result;
		}
	}
}
