/*
 * Strange context contract that joins the context, cross-context and binder roles and adds
 * StartSync.
 */
using strange.extensions.context.api;
using strange.framework.api;

namespace Alsanor.Futurama
{
	public interface IFuturamaContext : IContext, ICrossContextCapable, IBinder
	{
		void StartSync();
	}
}
