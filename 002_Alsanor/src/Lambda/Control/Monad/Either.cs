using System;

namespace Alsanor.Lambda.Control.Monad
{
	/// <summary>
	/// Builds Either values, and folds them: the first function for a success, the second for a
	/// failure.
	/// </summary>
	public static class Either
	{
		public static Either<TSuccess, TFailure> Success<TSuccess, TFailure>(TSuccess value)
		{
			return new Either<TSuccess, TFailure>(true, value, default(TFailure));
		}

		public static Either<TSuccess, TFailure> Failure<TSuccess, TFailure>(TFailure value)
		{
			return new Either<TSuccess, TFailure>(false, default(TSuccess), value);
		}

		public static TResult From<TSuccess, TFailure, TResult>(this Either<TSuccess, TFailure> either,
			Func<TSuccess, TResult> onSuccess, Func<TFailure, TResult> onFailure)
		{
			return either.Succeeded ? onSuccess(either.SuccessValue) : onFailure(either.FailureValue);
		}
	}
}
