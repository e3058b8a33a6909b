/*
 * Context view that exposes a headless context and an explicit Awake method.
 */
using strange.extensions.command.api;

namespace Alsanor.Futurama
{
	public interface IHeadlessContextView : IContextView
	{
		IHeadlessFuturamaContext context { get; }

		void Awake();
	}
}
