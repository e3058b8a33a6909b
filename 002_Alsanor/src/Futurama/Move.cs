/*
 * Mutable record of a move's origin and target ints plus a drag-started flag.
 */
namespace Alsanor.Futurama
{
    public class Move : ICurrentMove
    {
        public int origin { get;
            set; }
        public int target { get; set; }
        public bool dragStarted { get; set;}
    }
}
