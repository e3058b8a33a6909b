/*
 * Two tutorial claim marker strings, compiled as constants into each caller.
 */
namespace Alsanor.Futurama
{
	public class TutorialConstants
	{
        public const string CLAIMED_FREE_LIVES_TUTORIAL_MARKER = "FreeLivesClaimed";
        public const string CLAIMED_FREE_POST_BOOST_TUTORIAL_MARKER = "FreePostBoosterClaimed";
	}
}
