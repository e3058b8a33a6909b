/*
 * Boost purchase popup raising close and an int purchase event. It receives texts, a package list
 * and tutorial show and hide calls.
 */
namespace Alsanor.Futurama
{
	public interface IBoostPurchaseView : IWireableView
	{
		event System.Action onClose;
		event System.Action<int> onPurchase;

		string titleText { set; }
		string captionText { set; }
		string freeText { set; }
		string tutorialText { set; }
		BoostType type { set; }

	
		/// <summary>
		/// Receives the type and tutorial flag directly, besides the separate type setter.
		/// </summary>
		void SetPackages(BoostConfig.Package[] packages, string buttonText, BoostType type, bool isTutorial);

		void ShowTutorial();

		void HideTutorial();
	}
}
