/*
 * Connects the settings screen to the user profile and to the localization, audio, asset, help and
 * social services. On register it subscribes to the view's events and fills in every label, the
 * language list, the build info line and the toggle states. Each toggle handler copies the new
 * value onto the user, pushes it to any service that needs it right away, and then writes the
 * whole local user export to disk. Changing the language also re-translates the screen by running
 * the full refresh again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama {
    public class SettingsMediator : Alsanor.Strange.Mediators.Mediator<ISettingsView> {
        #region DI
        [Inject]
        public IUser user { get; set; }

        [Inject]
        public IUserDataService userData { get; set; }

        [Inject]
        public IHelpshiftService helpshift { get; set; }

        [Inject]
        public IGeneral general { get; set; }

        [Inject]
        public ILocalizationService localizationService { get; set; }

        [Inject]
        public IAudioService audioService { get; set; }

        [Inject]
        public ManagedViewEventSignal managedViewEvent { get; set; }

        [Inject]
        public IAssetService assetService { get; set; }

        [Inject]
        public LanguageChangedSignal languageChanged { get; set; }

        [Inject]
        public ISocialIdentityService socialIdentityService { get; set; }
        #endregion

        /// <summary>
        /// Options are filled twice here: once inside RefreshView without handlers, then again with
        /// handlers attached, so the toggle callbacks are handed to the view only on register.
        /// </summary>
        public override void OnRegister() {
            base.OnRegister();
            view.onHelp += OnHelp;
            view.onLanguageSelected += OnLanguageSelected;
            view.onShowAchievements += OnShowAchievements;
            RefreshView();
            RefreshOptions(true);
        }

        /// <summary>
        /// Unsubscribes the same three view events hooked in OnRegister, so a removed mediator no
        /// longer reacts to the view.
        /// </summary>
        public override void OnRemove() {
            base.OnRemove();
            view.onHelp -= OnHelp;
            view.onLanguageSelected -= OnLanguageSelected;
            view.onShowAchievements -= OnShowAchievements;
        }

        /// <summary>
        /// Rebuilds every localized string from the current language, so it is safe to call again
        /// after a language change; it ends by refreshing the option rows without handlers.
        /// </summary>
        public void RefreshView() {
            view.titleText = localizationService.GetText("ui_settings_title");
            view.subTitleText = localizationService.GetText("ui_settings_subtitle");
            view.selectLanguageText = localizationService.GetText("ui_settings_select_language");
            // A fresh list is built from the constant so the view gets its own collection rather
            // than the shared constant.
            view.supportedLanguages = new List<string>(LocalizationConstant.SUPPORTED_LANGUAGES);
            view.helpLabelText = localizationService.GetText("ui_settings_help");
            view.achievementsText = localizationService.GetText("ui_settings_achievements");
            view.currentLanguage = localizationService.currentLanguage;
            view.RefreshUserID("User ID: " + Alsanor.Services.SBS.Authentication.GetUserContext().user_id);

            // Builds a two-line build summary, for example "1.12.0 / I <bundle id>" followed by a
            // line break and "V <version> / B <build> / <environment> / C <config version> / OS
            // <os version>".
            string appVersion = "1.12.0";
            appVersion += " / I " + Alsanor.DeviceInfo.Bundle.identifier + "\n";
            appVersion += "V " + Alsanor.DeviceInfo.Bundle.version;
            appVersion += " / B " + Alsanor.DeviceInfo.Bundle.build;
            appVersion += " / " + BuildEnvironmentService.type;
            appVersion += " / C " + general.configVersion;
            appVersion += " / OS " + Alsanor.Tracking.Parameters.OperatingSystem.version;

            view.RefreshAppVersion(appVersion);

            RefreshOptions(false);
        }

        /// <summary>
        /// Reads the shared left/right labels once and reuses them for all nine rows; when
        /// withHandlers is false each row gets null instead of its callback, so only the current
        /// value and texts are refreshed.
        /// </summary>
        void RefreshOptions(bool withHandlers) {
            string leftText = localizationService.GetText("ui_settings_left_option");
            string rightText = localizationService.GetText("ui_settings_right_option");
            string soundText = localizationService.GetText("ui_settings_sound_option");
            string musicText = localizationService.GetText("ui_settings_music_option");
            string downloadText = localizationService.GetText("ui_settings_download_option");
            string lowPowerText = localizationService.GetText("ui_settings_low_power_option");
            string fullLivesText = localizationService.GetText("ui_settings_livesfull_option");
            string remindersText = localizationService.GetText("ui_settings_reminders_option");
            string newLevelsText = localizationService.GetText("ui_settings_newlevels_option");
            string twitcherText = localizationService.GetText("ui_settings_twitcher_option");
            string storyText = localizationService.GetText("ui_settings_show_story");

            view.RefreshSoundOption(user.hasSound, soundText, leftText, rightText, !withHandlers ? null : OnSound);
            view.RefreshMusicOption(user.hasMusic, musicText, leftText, rightText, !withHandlers ? null : OnMusic);
            view.RefreshDownloadOption(user.hasDownloadWIFIOnly, downloadText, leftText, rightText, !withHandlers ? null : OnDownload);
            view.RefreshLowPowerOption(user.hasLowPowerMode, lowPowerText, leftText, rightText, !withHandlers ? null : OnLowPowerOption);
            view.RefreshFullLivesOption(user.hasFullLivesNotification, fullLivesText, leftText, rightText, !withHandlers ? null : OnFullLives);
            view.RefreshRemindersOption(user.hasReminderNotifications, remindersText, leftText, rightText, !withHandlers ? null : OnReminders);
            view.RefreshNewLevelsOption(user.hasNewLevelsAvailableNotification, newLevelsText, leftText, rightText, !withHandlers ? null : OnNewLevelsAvailable);
            view.RefreshTwitcherOption(user.hasTwitcherNotifications, twitcherText, leftText, rightText, !withHandlers ? null : OnTwitcherNotifications);
            view.RefreshEnableStoryOption(user.hasStoryEnabled, storyText, leftText, rightText, !withHandlers ? null : OnEnableStory);
        }

        /// <summary>
        /// The order matters: the user and localization service take the new language first, so
        /// listeners of languageChanged and the final RefreshView both read strings in the new
        /// language; the choice is saved before the screen is redrawn.
        /// </summary>
        void OnLanguageSelected(string languageString) {
            user.language = languageString;
            localizationService.SetLanguage(languageString, true);
            helpshift.SetLanguage(languageString);
            languageChanged.Dispatch();
            SaveLocal();
            RefreshView();
        }

        /// <summary>
        /// Logged as a warning on purpose, as the message says, so the access shows up as a
        /// breadcrumb; then the help FAQ is opened.
        /// </summary>
        void OnHelp() {
            Log.Warning("HELP WAS ACCESSED (This is used to post breadcrumbs to error analytics)");
            helpshift.ShowFAQ();
        }

        /// <summary>
        /// The audio service always takes both flags, so the unchanged music flag is passed along;
        /// the button sound is played only after the new preferences are applied and saved.
        /// </summary>
        void OnSound(bool isOn) {
            user.hasSound = isOn;
            audioService.SetUserPreferences(user.hasMusic, user.hasSound);
            SaveLocal();
            audioService.Play(AudioId.NeutralButton);
        }

        /// <summary>
        /// Same pattern as OnSound but with no click sound.
        /// </summary>
        void OnMusic(bool isOn) {
            user.hasMusic = isOn;
            audioService.SetUserPreferences(user.hasMusic, user.hasSound);
            SaveLocal();
        }

        /// <summary>
        /// Mirrored into the asset service so downloads follow the new setting now, not only after
        /// the next load from disk.
        /// </summary>
        void OnDownload(bool isOn) {
            user.hasDownloadWIFIOnly = isOn;
            assetService.downloadOnWIFIOnly = isOn;
            SaveLocal();
        }

        /// <summary>
        /// The remaining toggles only store the flag on the user and persist it; no service is told
        /// directly.
        /// </summary>
        void OnLowPowerOption(bool isOn) {
            user.hasLowPowerMode = isOn;
            SaveLocal();
        }

        void OnReminders(bool isOn) {
            user.hasReminderNotifications = isOn;
            SaveLocal();
        }

        void OnFullLives(bool isOn) {
            user.hasFullLivesNotification = isOn;
            SaveLocal();
        }

        void OnNewLevelsAvailable(bool isOn) {
            user.hasNewLevelsAvailableNotification = isOn;
            SaveLocal();
        }

        void OnTwitcherNotifications(bool isOn) {
            user.hasTwitcherNotifications = isOn;
            SaveLocal();
        }

        void OnEnableStory(bool isOn) {
            user.hasStoryEnabled = isOn;
            SaveLocal();
        }

        /// <summary>
        /// Every toggle change writes the complete local export, not just the changed field.
        /// </summary>
        void SaveLocal() {
            userData.WriteToDisk(user.ExportLocal());
        }

        /// <summary>
        /// When not logged in, this only starts identity validation; the achievements UI is not
        /// opened afterwards, so the player has to tap again.
        /// </summary>
        void OnShowAchievements() {
            if (socialIdentityService.loginState == SocialIdentityService.LoginState.LoggedIn) {
                UnityEngine.Social.ShowAchievementsUI();
            } else {
                socialIdentityService.ForceValidateIdentities();
            }
        }
    }
}
