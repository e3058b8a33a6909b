using System;

namespace Alsanor.Utils
{
	public static class MathExtensions
	{
		/// <summary>
		/// Larger magnitude of the two with the sign of signedValue: (-3, 5) gives -5, and a zero
		/// signedValue always gives 0.
		/// </summary>
		public static int MaxSigned(int signedValue, int unsignedValue)
		{
			return Math.Max(Math.Abs(signedValue), Math.Abs(unsignedValue)) * Math.Sign(signedValue); 
		}
	}	
}
