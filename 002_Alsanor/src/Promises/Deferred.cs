namespace Alsanor.Promises
{
	/// <summary>
	/// A promise completed by hand: hand out promise, then call Fulfill once the value is known.
	/// </summary>
	public class Deferred<T> : Promise<T>
	{
		public Promise<T> promise
		{
			get { return this; }
		}

		public void Fulfill(T result)
		{
			Resolve(result);
		}
	}
}
