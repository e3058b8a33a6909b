/*
 * A plain data holder for a contact's id and two display names.
 */
namespace Alsanor.Solvovio
{
	public class TwitcherContact
	{
		public string id;
		public string realName;
		public string twitcherName;
	}
}
