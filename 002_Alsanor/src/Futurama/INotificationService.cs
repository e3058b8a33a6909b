/*
 * Adds a notification with a title, a body and a time.
 */
using System;

namespace Alsanor.Futurama
{
	public interface INotificationService
	{
		void AddNotification(string title, string body, System.DateTime time);
	}
}
