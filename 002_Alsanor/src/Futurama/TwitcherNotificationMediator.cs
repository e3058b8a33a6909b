/*
 * Mediates the in-game notification banner. The show signal turns a TwitchBase into display data
 * through localization keys built from its author and id, and passes the display duration from
 * settings. The hide signal collapses the banner. Tapping the banner marks the source as an
 * in-game notification, starts the loading screen and opens the twitcher once loading is ready.
 */
using Alsanor.Core.Localization;
using Alsanor.Quartz;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public class TwitcherNotificationMediator : Mediator<ITwitcherNotificationView>
	{
        public TwitcherNotificationMediator()
		{
        }

        [Inject]
        public ITwitcherUserFeed userFeed
        {
            get;
            set;
        }

        [Inject]
        public ITwitcherConfig config
        {
            get;
            set;
        }

        [Inject]
        public ILocalizationService localizationService
        {
            get;
            set;
        }

        [Inject]
        public ShowTwitcherNotificationSignal showTwitcherNotificationIfAvailable
        {
            get;
            set;
        }

        [Inject]
        public HideTwitcherNotificationSignal hideTwticherNofitication
        {
            get;
            set;
        }

        [Inject]
        public ManagedViewEventSignal managedViewEvent
        {
            get;
            set;
        }

        [Inject]
        public IUIState uiState
        {
            get;
            set;
        }

        [Inject]
        public ILoadingScreenService loadingScreenService
        {
            get;
            set;
        }

		[Inject]
		public ISettings settings
		{
			get;
			set;
		}

        public override void OnRegister()
		{
            // Listeners are attached here and removed in OnRemove, so a removed mediator stops
            // reacting to the signals.
            this.showTwitcherNotificationIfAvailable.AddListener(this.ShowTwitch);
            this.hideTwticherNofitication.AddListener(this.HideNotification);
            this.view.onTapped += this.ContinueToTwitcher;
			base.OnRegister();
        }

        public override void OnRemove()
        {
            this.showTwitcherNotificationIfAvailable.RemoveListener(this.ShowTwitch);
            this.hideTwticherNofitication.RemoveListener(this.HideNotification);
            this.view.onTapped -= this.ContinueToTwitcher;
            base.OnRemove();
        }

        void ShowTwitch(TwitchBase twitch)
        {
            // A null twitch is ignored and the banner is left as it is.
            if (twitch != null){
                // Entries by the "twitcher" author use the system style. Time and likes stay unset
                // because the banner's Show displays neither.
                this.view.Show(new TwitchViewData
                {
                    author = twitch.author,
                    realName = this.localizationService.GetText(string.Format("twitcher_{0}_realname", twitch.author)),
                    twitcherName = this.localizationService.GetText(string.Format("twitcher_{0}_twitchername", twitch.author)),
                    text = localizationService.GetText(string.Format("twitch_{0}", twitch.id)),
                    style = twitch.author == "twitcher" ? TwitchViewStyle.System : TwitchViewStyle.Standard
                }, settings.twitcher.showNotificaitonDuration);
            }
        }

        void HideNotification()
        {
            view.Hide();
        }

        void ContinueToTwitcher()
        {
            // TrackOpeningTwitcher in the home mediator reports this value when the feed is shown.
            this.uiState.twitcher.source = UIState.Twitcher.Source.InGameNotification;
            // The signal is copied to a local, so the callback dispatches through the instance
            // that was present when loading started.
            var managedViewEvent_ = this.managedViewEvent;
            this.loadingScreenService.StartLoading(() =>  managedViewEvent_.Dispatch("!ShowTwitcher"));
            // Hiding completes the banner's tween right away.
            view.Hide();
        }
    }
}
