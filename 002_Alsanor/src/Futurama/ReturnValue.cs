namespace Alsanor.Futurama
{
	/// <summary>
	/// Return value is a wrapper class for a specific value, used to simulate
	/// a return value in a non function context. Example: using a signal to determine if the boss battle
	/// should be started is annoying since the return value isnt handle without binding yourself to something that
	/// actually handles the signal.
	/// Using a return wrapper we can circumvent this.
	/// </summary>
	public class ReturnValue<T>
	{
		/// <summary>
		/// Written by the handler and read back by the dispatcher after the dispatch returns.
		/// </summary>
		public T value;
	}
}
