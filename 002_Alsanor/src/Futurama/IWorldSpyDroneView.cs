using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	/// <summary>
	/// World map spy drone. Its Init starts the drone, and the mediator calls it only at the level
	/// where the drone appears.
	/// </summary>
	public interface IWorldSpyDroneView : IMediatableView
	{
	}
}
