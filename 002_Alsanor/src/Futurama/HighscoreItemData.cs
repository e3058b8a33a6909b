using strange.extensions.signal.impl;
using UnityEngine;

namespace Alsanor.Futurama
{
	/// <summary>
	/// One row of a leaderboard list.
	/// </summary>
	public class HighscoreItemData
	{
		public enum FacebookSendType
		{
			None,
			Lives,
		}

		/// <summary>
		/// index within the list <highscoreItemData/> currently holds
		/// </summary>
		public int index {get; set; }

		/// <summary>
		/// name of the user
		/// </summary>
		public string name {get; set; }

		/// <summary>
		/// current global score of the user
		/// </summary>
		public int score { get; set; }

		/// <summary>
		/// 1 if player is in hard mode 0 otherwise
		/// </summary>
		public int hardMode { get; set; }

		/// <summary>
		/// sprite id for the user avatar
		/// </summary>
		public string spriteId { get; set; }

		/// <summary>
		/// direct reference to a sprite that should be used for displaying the avatar.
		/// setting this will skip loading the sprite from the spriteId 
		/// </summary>
		public Sprite sprite { get; set; }
		
		/// <summary>
		/// facebook id of the user used to identify a user for sending/receiving lives from fb
		/// </summary>
		public string facebookId { get; set; }

		/// <summary>
		/// the type of facebook send/receive for this item
		/// </summary>
		public FacebookSendType sendType { get; set; }

		/// <summary>
		/// If there is nothing to send select "None" and uncheck this
		/// </summary>
		public bool sendAvailable { get; set; }

		/// <summary>
		/// Set to true as soon as you are sure that the data belongs to the local user
		/// </summary>
		public bool isLocalUser { get; set; }
	}
}
