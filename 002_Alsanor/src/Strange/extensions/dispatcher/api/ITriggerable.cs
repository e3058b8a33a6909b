/*
 * Receives triggers by type or by key, with data, and returns a bool.
 */
namespace strange.extensions.dispatcher.api
{
	public interface ITriggerable
	{
		bool Trigger<T>(object data);
		bool Trigger(object key, object data);
	}

}
