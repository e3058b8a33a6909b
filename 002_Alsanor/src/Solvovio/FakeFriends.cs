/*
 * Holds a world level Progress, created in the constructor.
 */
namespace Alsanor.Solvovio
{
    public class FakeFriends : IFakeFriends
    {
        public FakeFriends()
        {
            worldLevelProgress = new Progress();
        }

        public Progress worldLevelProgress { get; set; }
    }
}
