// Stand-in for Entitas: the interface of a system that the game's phases run each frame.
namespace Entitas
{
	/// <summary>
	/// A system does its work when Execute is called; the caller decides when.
	/// </summary>
	public interface IEntitySystem
	{
		void Execute();
	}
}
