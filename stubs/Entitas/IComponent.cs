// Stand-in for Entitas: the marker interface of every component an entity holds.
namespace Entitas
{
	/// <summary>
	/// Marks a component class. Components are stored on an entity under an int id.
	/// </summary>
	public interface IComponent
	{
	}
}
