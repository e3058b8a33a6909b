/*
 * Two const string keys, for the config version and a forced update.
 */
namespace Alsanor.Futurama
{
	public class ConfigKeys
	{
		public const string CONFIG_VERSION = "configVersion";
		public const string FORCE_UPDATE = "forceUpdate";
	}
}
