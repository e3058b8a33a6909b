/*
 * Plain ISocial implementation that stores only the showPlayWithFriends flag.
 */
namespace Alsanor.Futurama
{
    public class Social:ISocial
    {
        public bool showPlayWithFriends{get;set;}
    }
}
