/*
 * Mediator that can be asked to refresh its view.
 */
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	public interface IOrientatedMediator : IMediator
	{
		void RefreshView();
	}
}
