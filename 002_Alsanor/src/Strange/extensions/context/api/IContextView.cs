/*
 * View that carries a settable reference to its context.
 */
using strange.extensions.mediation.api;

namespace strange.extensions.context.api
{
	public interface IContextView : IView
	{
		IContext context { get; set; }
	}

}
