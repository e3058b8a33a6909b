using Entitas;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Basic interface that allows us to use the IFuturamaSystem properly because
	/// ISystem is misleading and can be mixed up with IFuturamaSystem easily.
	/// </summary>
	public interface IFuturamaSystem : IEntitySystem
	{
		/// <summary>
		/// isEmpty is added on top of the Entitas system contract, so callers can test whether a
		/// system has anything to do.
		/// </summary>
		bool isEmpty { get; }
	}
}
