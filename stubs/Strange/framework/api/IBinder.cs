// Stand-in for StrangeIoC: the binder marker that the game's context interface extends; no member is called through it.
namespace strange.framework.api
{
	public interface IBinder
	{
	}
}
