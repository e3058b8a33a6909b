/*
 * HUD view contract covering currency and lives texts, refill time, button enablement, two status
 * flags and a bucks tutorial that is shown and hidden.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
	public interface IAppHUDView : IWireableView
	{
		/// <summary>
		/// These are plain Action properties, not events, so assigning one replaces the earlier
		/// handler instead of adding to it.
		/// </summary>
		System.Action onAddCurrency { get; set; }
		System.Action onAddLives { get; set; }
		System.Action onTutorial { get; set; }

		string currencyText { set; }
		string lives { set; }
		string timeToRefill { set; }
		string tutorialText { set; }
		bool visibility { set; }
		bool addLivesButtonEnabled { set; }
		bool addCurrencyButtonEnabled { set; }
		bool unlimitedLivesActive { set; }
		bool shorterLivesRefillDurationEventActive { set; }

		void ShowBucksTutorial();

		void HideBucksTutorial();
	}
}
