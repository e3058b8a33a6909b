/*
 * Mediatable view that is set with a notification count.
 */
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	public interface IHelpshiftNotificationCounterView : IMediatableView
	{
		void SetNotificationCount(int count);
	}
}
