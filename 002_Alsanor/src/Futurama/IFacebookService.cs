using System;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Represents our Facebook implementation along with a login state machine
	/// that checks necessary intermediate states before logging in.
	/// 
	/// Additionally manages all relevant data and sub services if there is an online
	/// connection.
	/// </summary>
	public interface IFacebookService
	{
		/// This event is dispatched when we login.
		event Action onLogin;
		/// This event is dispatched when we logout.
		event Action onLogout;

		/// <summary>
		/// The signal is injected through a write-only setter, so the service cannot be asked which
		/// signal it holds.
		/// </summary>
		HandleFacebookLoginSignal handleFacebookLoginSignal { set; }

		// Facebook 
		/// This is our internal state. Note: This is different from Facebook.isLoggedIn.
		FacebookState state { get; }
		/// Current user id
		string userId { get; }
		/// Current user name
		string userName { get; }
		/// Current user data
		FacebookUser myself { get; }

		/// Global data, belonging to the login state and updated with login/logout.
		int friendsAmount { get; }

		/// Available to awardMfsView and inboxPage
		/// Global data, belonging to the login state and updated with login/logout.
		int friendsPlayingAmount { get; }


		/// Available to awardMfsView and inboxPage
		/// Global data, belonging to the login state and updated with login/logout.
		List<FacebookUser> usersPlayingGame { get; }

		/// <summary>
		/// Unlike the properties around it, this list carries no note that it is refreshed on login
		/// and logout.
		/// </summary>
		List<FacebookUser> friendsNotPlaying { get; }
		/// Global data, belonging to the login state and updated with login/logout.
		Dictionary<string, FacebookUser> users { get; }

		#region SubServices

		/// <summary>
		/// The sub-services are exposed read-only, so callers reach Facebook features through them
		/// rather than replacing them.
		/// </summary>
		FacebookBasicDataSubService basicDataService { get;  }
		FacebookFriendScoresSubService friendScoresService { get;  }
		FacebookImageService imageService { get; }
		FacebookRequestSubService requestService { get; }
		FacebookMFSSubService mfsService { get; }

		#endregion

		/// Attempts to login.
		void Login();
		/// Logout and fire signals notifying the views about it.
		void Logout();

		/// Returns a list of the users that have friends scores for the level given by the parameters.
		List<FacebookUser> GetUsersWithScoresForLevel(int worldIndex, int levelIndex);
		/// <summary>
		/// Declared with no arguments, so the implementation decides which state gets persisted.
		/// </summary>
		void SavePersistentData();
		/// this users have been awardded. Need to save them.
		void SaveAwardedFriends(List<string> awardedUsers);
		/// Return all users that have not yet been awarded
		List<FacebookUser> GetNonAwardedUsers();
		/// Removes the last user from the awardedUsers list. Can only be performed when the Gift popup was still active.
		void RemoveAwardedFriend();
	}
}
