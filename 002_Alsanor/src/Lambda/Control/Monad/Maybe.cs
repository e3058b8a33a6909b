namespace Alsanor.Lambda.Control.Monad
{
	/// <summary>
	/// Builds Maybe values; Return is the monadic return and wraps any value, null included.
	/// </summary>
	public static class Maybe
	{
		public static Maybe<T> Just<T>(T value)
		{
			return new Maybe<T>(true, value);
		}

		public static Maybe<T> Nothing<T>()
		{
			return new Maybe<T>(false, default(T));
		}

		public static Maybe<T> Return<T>(T value)
		{
			return Just(value);
		}
	}
}
