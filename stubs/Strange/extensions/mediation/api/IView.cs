// Stand-in for StrangeIoC: the view marker that Strange's IContextView extends; the game's views use their own interfaces.
namespace strange.extensions.mediation.api
{
	public interface IView
	{
	}
}
