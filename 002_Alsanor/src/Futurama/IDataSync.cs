/*
 * Single settable flag marking data sync as active.
 */
namespace Alsanor.Futurama
{
	public interface IDataSync
	{
		bool active { get; set; }
	}
}
