/*
 * Contract exposing a settable flag for showing play-with-friends.
 */
namespace Alsanor.Futurama
{
    public interface ISocial
    {
        bool showPlayWithFriends { get; set; }
    }
}
