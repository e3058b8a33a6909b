// Stand-in for Entitas: the reactive sub-system interface, only named as a generic constraint here.
namespace Entitas
{
	/// <summary>
	/// Has no members: the game names it as a constraint and never implements it.
	/// </summary>
	public interface IReactiveSubEntitySystem
	{
	}
}
