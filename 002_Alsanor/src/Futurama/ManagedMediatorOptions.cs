namespace Alsanor.Futurama
{
	/// <summary>
	/// Base of the option objects handed to managed screens.
	/// </summary>
	public class ManagedMediatorOptions
	{
	}
}
