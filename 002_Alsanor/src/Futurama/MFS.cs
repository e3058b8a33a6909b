/*
 * Holds a type string, a list of users to ignore, free-form parameters and an include-players
 * flag, which Reset returns to their defaults.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama {
	public class MFS : IMFS
	{
		public MFS ()
		{
			// Starting from Reset means a new instance has non-null, empty collections.
			Reset ();
		}

		public List<FacebookUser> ignoreUsers { get; set;}

		public string type { get;set;}

		public Dictionary<string,object> parameters{ get;set;}

		public bool includeUsersPlayingGame { get; set; }

		public void Reset() {
			type = string.Empty;
			ignoreUsers = new List<FacebookUser>();
			parameters = new Dictionary<string, object> ();
			// Defaults to true, so users playing the game are included unless a caller sets this
			// false.
			includeUsersPlayingGame = true;
		}

	}
}
