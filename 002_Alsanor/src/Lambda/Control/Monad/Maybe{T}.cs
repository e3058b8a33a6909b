using System;

namespace Alsanor.Lambda.Control.Monad
{
	/// <summary>
	/// A value that may be absent; Nothing stands for the absence instead of null.
	/// </summary>
	public sealed class Maybe<T>
	{
		private readonly bool _hasValue;
		private readonly T _value;

		internal Maybe(bool hasValue, T value)
		{
			_hasValue = hasValue;
			_value = value;
		}

		public T ValueOr(T fallback)
		{
			return _hasValue ? _value : fallback;
		}

		public Maybe<U> Map<U>(Func<T, U> f)
		{
			return _hasValue ? Maybe.Just(f(_value)) : Maybe.Nothing<U>();
		}
	}
}
