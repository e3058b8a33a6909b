/*
 * Runs the settings screen. Its text setters fill its labels, and each Refresh method passes a
 * toggle's state, texts and callback to that toggle's OptionButtonView. Help, achievements and
 * language choices are raised as events instead of being handled here. The language selector is
 * loaded from a Resources prefab on the first OnSelectLanguage call and destroyed on the next call
 * or when a language is picked. Set supportedLanguages and currentLanguage before the selector is
 * opened, because both the selector's list and its preselected index come from them.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	public class SettingsView : Alsanor.Strange.Mediators.MediatableView, ISettingsView
	{
		/// <summary>
		/// The events start with empty delegates, so the listener methods can invoke them without a
		/// null check when nothing has subscribed.
		/// </summary>
		public event System.Action onHelp = () => {};
		public event System.Action<string> onLanguageSelected = (string a) => {};
		public event System.Action onShowAchievements = () => {};

		public TMPro.TextMeshProUGUI titleLabel;
		public TMPro.TextMeshProUGUI subTitleLabel;
		public TMPro.TextMeshProUGUI userIDLabel;
		public TMPro.TextMeshProUGUI versionLabel;
		public TMPro.TextMeshProUGUI selectLanguageLabel;
		public TMPro.TextMeshProUGUI helpButtonLabel;
		public TMPro.TextMeshProUGUI achievementsButtonLabel;

		public OptionButtonView soundOption;
		public OptionButtonView musicOption;
		public OptionButtonView downloadOption;
		public OptionButtonView lowPowerOption;
		public OptionButtonView fullLivesOption;
		public OptionButtonView remindersOption;
		public OptionButtonView newLevelsOption;
		public OptionButtonView twitcherNotificationOption;
		public OptionButtonView enableStoryOption;

		public GameObject languageSelectionContainer;
		public GameObject developerMenu;
		public GameObject languageSelectionButton;
		public GameObject achievementsButton;

		/// <summary>
		/// This is non-null only while the language selector is open, so it also serves as the open
		/// or closed state for OnSelectLanguage and OnLanguageSelected.
		/// </summary>
		private UISelectorView _selectorView;

		public string titleText { set { titleLabel.text = value; } }
		public string subTitleText { set { subTitleLabel.text = value; } }
		public string selectLanguageText { set { selectLanguageLabel.text = value; } }
		/// <summary>
		/// The selector's item ids are indices into this list, so its order must not change while
		/// the selector is open.
		/// </summary>
		public List<string> supportedLanguages { private get; set; }
		public string currentLanguage { private get; set; }
		public string helpLabelText { set { helpButtonLabel.text = value; } }
		public string achievementsText { set { achievementsButtonLabel.text = value; } }


		protected override void Awake ()
		{
			developerMenu.SetActive (false);
			achievementsButton.SetActive (true);
			// The button visibility uses the LocalizationConstant list, not supportedLanguages.
			// With only one language there, the button is hidden.
			languageSelectionButton.SetActive (LocalizationConstant.SUPPORTED_LANGUAGES.Count > 1);
		}


		/** user interface refresh regarding new values **/
		public void RefreshSoundOption (bool isOn, string optionText, string leftText, string rightText, System.Action<bool> handler)
		{
			soundOption.Refresh (isOn, optionText, leftText, rightText, handler);
		}

		public void RefreshMusicOption (bool isOn, string optionText, string leftText, string rightText, System.Action<bool> handler)
		{
			musicOption.Refresh (isOn, optionText, leftText, rightText, handler);
		}

		public void RefreshDownloadOption (bool isOn, string optionText, string leftText, string rightText, System.Action<bool> handler)
		{
			downloadOption.Refresh (isOn, optionText, leftText, rightText, handler);
		}

		public void RefreshLowPowerOption (bool isOn, string optionText, string leftText, string rightText, System.Action<bool> handler)
		{
			// The caller's handler is wrapped so that the frame rate changes before the handler
			// runs, and a null handler is allowed. For example, switching the option on sets the
			// target to 30 fps, and switching it off sets it to 60.
			lowPowerOption.Refresh (isOn, optionText, leftText, rightText, (bool isSet) => {
				Application.targetFrameRate = isSet ? 30 : 60;
				if (handler != null) {
					handler (isSet);
				}
			});
		}

		public void RefreshFullLivesOption (bool isOn, string optionText, string leftText, string rightText, System.Action<bool> handler)
		{
			fullLivesOption.Refresh (isOn, optionText, leftText, rightText, handler);
		}

		public void RefreshRemindersOption (bool isOn, string optionText, string leftText, string rightText, System.Action<bool> handler)
		{
			remindersOption.Refresh (isOn, optionText, leftText, rightText, handler);
		}

		public void RefreshNewLevelsOption (bool isOn, string optionText, string leftText, string rightText, System.Action<bool> handler)
		{
			newLevelsOption.Refresh (isOn, optionText, leftText, rightText, handler);
		}

		public void RefreshTwitcherOption (bool isOn, string optionText, string leftText, string rightText, System.Action<bool> handler)
		{
			twitcherNotificationOption.Refresh (isOn, optionText, leftText, rightText, handler);
		}

		public void RefreshEnableStoryOption (bool isOn, string optionText, string leftText, string rightText, System.Action<bool> handler)
		{
			enableStoryOption.Refresh (isOn, optionText, leftText, rightText, handler);
		}

		public void RefreshUserID (string user_id)
		{
			userIDLabel.text = user_id;
		}

		public void RefreshAppVersion (string version)
		{
			versionLabel.text = version;
		}


		/* UI EVENT LISTENERS */
		public void OnHelp ()
		{
			onHelp ();
		}

		public void OnSelectLanguage ()
		{
			// The same button toggles the selector: the first press builds it and the second
			// destroys it.
			if (_selectorView == null) {
				var prefab = Resources.Load<GameObject> ("Prefabs/UI/Sidebar/LanguageSelector");
				var selectorGameObject = Instantiate (prefab);
				// Passing false keeps the prefab's local layout under the container instead of
				// preserving its world position.
				selectorGameObject.transform.SetParent (languageSelectionContainer.transform, false);
				selectorGameObject.transform.localPosition = Vector3.zero;
				_selectorView = selectorGameObject.GetComponent<UISelectorView> ();
				// The list is copied so that replacing keys with full names leaves
				// supportedLanguages unchanged. The index order is kept, so the id the selector
				// returns still maps back to a key.
				var languages = new List<string> (supportedLanguages);
				for (int i = 0, iMax = languages.Count; i < iMax; i++) {
					languages [i] = LocalizationConstant.KeyToFullName (languages[i]);
				}
				_selectorView.title = selectLanguageLabel.text;
				_selectorView.Init (languages, OnLanguageSelected, GetCurrentlySelectedLanguage());
			} else {
				Destroy (_selectorView.gameObject);
				_selectorView = null;
			}
		}

		/// <summary>
		/// Returns the index of currentLanguage in supportedLanguages, or -1 when it is absent. For
		/// example, with the list [en, fr] and the current language fr, it returns 1.
		/// </summary>
		private int GetCurrentlySelectedLanguage ()
		{
			int ret = -1;
			for (int i = 0, iMax = supportedLanguages.Count; i < iMax; i++) {
				if (supportedLanguages [i] == currentLanguage) {
					ret = i;
					break;
				}
			}
			return ret;
		}

		public void OnLanguageSelected (int id)
		{
			// Selections that arrive after the selector has already been closed are ignored.
			if (_selectorView != null) {
				Destroy (_selectorView.gameObject);
				_selectorView = null;
				var selectedLanguage = supportedLanguages [id];
				// The event is raised only when the chosen key differs from the current one, so
				// picking the active language just closes the selector.
				if (currentLanguage != selectedLanguage) {
					onLanguageSelected (selectedLanguage);
				}
			}
		}


		public void OnShowAchievememts ()
		{
			onShowAchievements ();
		}

		public void OnDeveloperMenu ()
		{
		}


		protected override void OnDestroy ()
		{
			_selectorView = null;
			base.OnDestroy ();
		}
	}
}
