// Stand-in for Google Play Games: the sign-in platform, on which nobody is signed in here.
namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

		/// <summary>
		/// Nobody is signed in, so there is nothing to sign out.
		/// </summary>
		public void SignOut()
		{
		}
	}
}
