/*
 * Keeps a Facebook connect button in step with the Facebook service and turns its clicks into a
 * login or a logout. OnRegister subscribes to the view's click, the service's login and logout
 * events and the language-changed signal, and OnRemove drops those same handlers. Each of these
 * routes leads to UpdateLoginLabel, which sets the label, the enabled state and the visibility. A
 * click while logged out calls Login. Otherwise the logout runs inside a loading screen, and
 * OnLogout clears the managed views, waits four seconds, shows the world map and ends the loading
 * screen.
 */
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public class FacebookConnectButtonMediator : Mediator<IFacebookConnectButtonView>
    {
        [Inject]
        public IFacebookService facebookService { get; set; }

        [Inject]
        public ILocalizationService localizationService { get; set; }

        [Inject]
        public TrackFunnelSignal trackFunnel { get; set; }

        [Inject]
        public LanguageChangedSignal languageChanged { get; set; }

        [Inject]
        public ILoadingScreenService loadingScreenService { get; set; }

        [Inject]
        public ManagedViewEventSignal managedViewEvent { get; set; }

        [Inject]
        public DelayedExecutionSignal delayedExecution { get; set; }

        public override void OnRegister()
        {
            view.onClick += OnClick;
            facebookService.onLogin += UpdateLoginLabel;
            facebookService.onLogout += UpdateLoginLabel;
            languageChanged.AddListener(OnLanguageChanged);
            // Runs once at registration so the button shows the current state before any event
            // arrives.
            UpdateLoginLabel();
        
            base.OnRegister();
        }

        public override void OnRemove()
        {
            view.onClick -= OnClick;
            facebookService.onLogin -= UpdateLoginLabel;
            facebookService.onLogout -= UpdateLoginLabel;
            languageChanged.RemoveListener(OnLanguageChanged);
            base.OnRemove();
        }

        private void OnLanguageChanged()
        {
            UpdateLoginLabel();
        }

        private void UpdateLoginLabel()
        {
            var state = facebookService.state;

            view.loginButtonText = localizationService.GetText(GetButtonLocalizationTextKey(state));
            // The button is disabled only while a login is in progress, so a second click cannot
            // start another login.
            view.isActive = state != FacebookState.LoggingIn;
            // Buttons that cannot log out hide themselves once logged in. Buttons with canLogout
            // keep whatever visibility they already have.
            if (!view.canLogout)
            {
                view.isVisible = state != FacebookState.LoggedIn;
            }
        }

        private string GetButtonLocalizationTextKey(FacebookState state)
        {
            var key = string.Empty;
            switch (view.GetContext())
            {
                case FacebookConnectButtonView.Context.Start:
                    key = "ui_start_facebook_login";
                    break;
                case FacebookConnectButtonView.Context.Inbox:
                    key = "ui_inbox_facebook_login";
                    break;
                case FacebookConnectButtonView.Context.Popup:
                    key = "ui_facebook_popup_button";
                    break;
                // Only Settings, or any context not listed above, changes its text with the state.
                // Start, Inbox and Popup always use a fixed key.
                default:
                    key = state == FacebookState.LoggedIn ? "button_logout" : "button_login";
                    break;
            }
            return key;
        }

        private void OnClick()
        {
            if (facebookService.state == FacebookState.LoggedOut)
            {
                facebookService.Login();
            }
            else
            {
                loadingScreenService.StartLoading(delegate
                    {
                        // Subscribing before calling Logout ensures the one-shot OnLogout handler
                        // sees the logout event.
                        facebookService.onLogout += OnLogout;
                        facebookService.Logout();
                    }
                );
            }
        }

        void OnLogout()
        {
            // Unsubscribes first, so a later logout event does not run the world-map transition
            // again.
            facebookService.onLogout -= OnLogout;
            managedViewEvent.Dispatch("!Clear");
            delayedExecution.Dispatch(4.0f, delegate
                {
                    managedViewEvent.Dispatch("!ShowWorldMap");
                    loadingScreenService.FinishLoading();
                }
            );
        }

    }
}
