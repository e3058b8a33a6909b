using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Container of one game screen. GameContainerMediator reads its viewId and removes it when the
	/// UI leaves the game's screen stack.
	/// </summary>
	public interface IGameContainerView : IMediatableView
	{
	}
}
