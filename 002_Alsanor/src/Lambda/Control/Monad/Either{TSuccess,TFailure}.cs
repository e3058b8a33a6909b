namespace Alsanor.Lambda.Control.Monad
{
	/// <summary>
	/// Holds either a success value (left) or a failure value (right), never both.
	/// </summary>
	public sealed class Either<TSuccess, TFailure>
	{
		internal readonly bool Succeeded;
		internal readonly TSuccess SuccessValue;
		internal readonly TFailure FailureValue;

		internal Either(bool succeeded, TSuccess successValue, TFailure failureValue)
		{
			Succeeded = succeeded;
			SuccessValue = successValue;
			FailureValue = failureValue;
		}

		public bool IsSuccess()
		{
			return Succeeded;
		}
	}
}
