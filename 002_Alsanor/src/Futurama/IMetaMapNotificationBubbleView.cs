/*
 * Bubble view with an on/off notification setter and an open event.
 */
using System;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	public interface IMetaMapNotificationBubbleView : IMediatableView
	{
		event Action onMetaMapOpen;
		void SetNotification (bool active);
	}
}
