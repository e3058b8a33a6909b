using System;

namespace Alsanor.Services.Extensions
{
	/// <summary>
	/// Small helpers on any value, e.g. statusCode.In(200, 204).
	/// </summary>
	public static class ObjectExtensions
	{
		public static bool In<T>(this T value, params T[] values)
		{
			return Array.IndexOf(values, value) >= 0;
		}
	}
}
