using System;

namespace Alsanor.Services.Extensions
{
	/// <summary>
	/// Guards against broken preconditions by throwing at once.
	/// </summary>
	public static class Assert
	{
		public static void That(bool condition, string message)
		{
			if (!condition)
			{
				throw new InvalidOperationException(message);
			}
		}
	}
}
