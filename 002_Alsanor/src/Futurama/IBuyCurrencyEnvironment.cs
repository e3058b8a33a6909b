using System;

namespace Alsanor.Futurama
{
	/// <summary>
	/// What a purchase of currency reports back to: completeHandler is called with true when the
	/// currency was bought.
	/// </summary>
	public interface IBuyCurrencyEnvironment
	{
		Action<bool> completeHandler { get; set; }
	}
}
