/*
 * Single flag controlling whether dropping should spawn.
 */
namespace Alsanor.Futurama
{
	public interface IDropping
	{
		bool shouldSpawn { get; set; }
	}
}
