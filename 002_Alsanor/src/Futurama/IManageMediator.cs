namespace Alsanor.Futurama
{
	/// <summary>
	/// Marks the mediators of managed screens.
	/// </summary>
	public interface IManageMediator
	{
	}
}
