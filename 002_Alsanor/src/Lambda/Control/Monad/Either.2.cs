using System;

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

		/// <summary>
		/// Folds both branches into one result: the first function for a success, the second for a
		/// failure.
		/// </summary>
		public TResult From<TResult>(Func<TSuccess, TResult> onSuccess, Func<TFailure, TResult> onFailure)
		{
			return Succeeded ? onSuccess(SuccessValue) : onFailure(FailureValue);
		}
	}
}
