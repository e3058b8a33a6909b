/*
 * Contract for a lives popup. The view raises close, buy, ask-friends and watch-video events. A
 * caller pushes texts, amounts, containers, button states and tutorial steps into it. Every
 * property is set-only, so nothing shown on screen can be read back through this interface.
 */
namespace Alsanor.Futurama
{
	public interface IAddLivesView : IWireableView
	{
		event System.Action onClose;
		/// <summary>
		/// The view passes an int with each buy request; the handler decides how to use it.
		/// </summary>
		event System.Action<int> onBuyLives;
		event System.Action onAskFriends;
		event System.Action onWatchVideo;

		string titleText { set; }
		string askFriendsText { set; }
		string nextLifeInText { set; }
		string nextLifeTimeText { set; }
		string refillLivesText { set; }
		string watchVideoText { set; }
		string livesFullText { set; }
		string tutorialFreeText { set; }
		string tutorialDescriptionText { set; }
		bool nextLifeVisibility { set; }
		int currentLivesAmount { set; }
		int refillLivesAmount { set; }
		int refillPrice { set; }

		void SetAskFriendsContainerActive(bool active);

		void SetBuyLivesContainerActive(bool active);

		void SetWatchVideoContainerActive(bool active);

		void SetWatchVideoButtonInteractable(bool interactable);

		void BeginTutorial();

		void EndTutorial();
	}
}
