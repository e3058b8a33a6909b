/*
 * Empty view that GameContainerMediator attaches to for game container handling.
 */
using Alsanor.Strange.Mediators;

namespace Alsanor.Solvovio
{
	public class GameContainerView : MediatableView, IGameContainerView
	{
	}
}
