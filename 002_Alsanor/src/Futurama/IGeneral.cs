/*
 * An updateable object that also exposes a config version number.
 */
namespace Alsanor.Futurama
{
	public interface IGeneral : IUpdateable
	{
		int configVersion { get; }
	}
}
