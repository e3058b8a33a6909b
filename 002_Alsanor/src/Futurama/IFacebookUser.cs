namespace Alsanor.Futurama
{
	/// <summary>
	/// Extends IUserBase. The members in the persisted region are the ones kept between sessions,
	/// while the rest are derived at runtime.
	/// </summary>
	public interface IFacebookUser : IUserBase
	{
		#region PersistedData

		/// The facebook user id
		string facebookId { get; }

		/// The facebook user name
		string name { get; }
		/// True when the user is playing this game, false for a non playing friend.
		bool isPlayingGame { get; }

		#endregion

		/// The facebook image id in the cached data bundle.
		string imageId { get; }
		/// Returns true if this is the current user.
		bool isLocalPlayer { get; }
		/// The gift timer of the particular request type
		int GetRequestTimer(string requestType);
	}
}
