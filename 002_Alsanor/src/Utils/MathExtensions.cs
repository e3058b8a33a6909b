/*
 * Larger magnitude with the first value's sign: (-2, 5) gives -5 and (0, 5) gives 0.
 */
using System;

namespace Alsanor.Utils
{
	public static class MathExtensions
	{
		public static int MaxSigned(int signedValue, int unsignedValue)
		{
			return System.Math.Max(System.Math.Abs(signedValue), System.Math.Abs(unsignedValue)) * System.Math.Sign(signedValue); 
		}
	}	
}
