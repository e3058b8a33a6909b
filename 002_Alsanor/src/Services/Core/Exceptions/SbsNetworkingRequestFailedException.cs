using System;

namespace Alsanor.Services.Core.Exceptions
{
	/// <summary>
	/// Thrown when a request gets no answer at all, as opposed to an answer with an error status.
	/// </summary>
	public class SbsNetworkingRequestFailedException : Exception
	{
		public SbsNetworkingRequestFailedException(string message) : base(message)
		{
		}
	}
}
