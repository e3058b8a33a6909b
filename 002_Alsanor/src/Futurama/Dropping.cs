/*
 * Holds one shared flag, shouldSpawn, for other code to set and read.
 */
namespace Alsanor.Futurama
{
    public class Dropping : IDropping
    {
        public Dropping()
        {
        }

        public bool shouldSpawn { get; set; }
    }
}
