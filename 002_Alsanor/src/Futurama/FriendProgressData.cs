namespace Alsanor.Futurama
{
	/// <summary>
	/// Friend progress data. Holds all data belonging to a specific player (from FB or sbs connect).
	/// </summary>
	public class FriendProgressData
	{
		/// <summary>
		/// The sbs or facebook id of the player.
		/// </summary>
		/// <value>The id.</value>
		public string id { get; set; }

		/// <summary>
		/// The level progress of the player.
		/// </summary>
		/// <value>The level progress.</value>
		public Progress levelProgress { get; set; }

		/// <summary>
		/// The profile picture sprite id.
		/// </summary>
		/// <value>The picture sprite id.</value>
		public string pictureSpriteId { get; set; }

		/// <summary>
		/// Determines whether this player is the local player.
		/// </summary>
		/// <value><c>true</c> if this instance is local player; otherwise, <c>false</c>.</value>
		public bool isLocalPlayer { get; set; }
	}
}
