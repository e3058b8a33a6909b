/*
 * Fills the friend-selection view with localized texts and a friend list chosen by the request
 * type in uiState.mfs.type, and acts on the view's send, close and tab-switch events. WireUp
 * subscribes to those view events and to the request service's completion event, and TearDown
 * removes the same handlers. Each completed request and each tab switch calls RefreshView, which
 * reads the friend list from the service again and redraws the view. Most localization keys are
 * built by appending the type string to a fixed prefix.
 */
using System;
using System.Collections.Generic;

namespace Alsanor.Futurama {
    public class MFSMediator : ManagedMediator<IMFSView> {
        /// <summary>
        /// Request type values; uiState.mfs.type is matched against these exactly in some places
        /// and by substring in GetButtonType.
        /// </summary>
        const string TYPE_ASK = "ask";
        const string TYPE_SEND = "send";
        const string TYPE_INVITE = "invite";

        public MFSMediator() {}

        [Inject] public IFacebookService facebook { get; set; }
        [Inject] public IImageCachingService imageCache { get; set; }
        [Inject] public ISettings settings { get; set; }
        [Inject] public IUIState uiState { get; set; }
        [Inject] public ILoadingScreenService loadingScreenService { get; set; }

        protected override void WireUp() {
            view.onSend += OnSend;
            view.onClose += OnClose;
            view.onSwitchTab += OnSwitchTab;
            // The tab resets to all friends on each wire-up, so an earlier tab choice is not kept.
            _currentTab = MFSView.ALL_TAB;

            // A finished request triggers RefreshView, so the list is rebuilt after sending.
            facebook.requestService.onRequestCompleted += OnRequestCompleted;
        }

        protected override void TearDown() {
            view.onSend -= OnSend;
            view.onClose -= OnClose;
            view.onSwitchTab -= OnSwitchTab;

            facebook.requestService.onRequestCompleted -= OnRequestCompleted;
        }

        protected override void OnShow() {
            base.OnShow();
            // The loading screen is finished here only when the WorldMap screen is not on the
            // screen stack.
            if (!uiFlow.screenStack.Contains("WorldMap")) {
                loadingScreenService.FinishLoading();
            }
        }

        public override void RefreshView() {
            view.titleText = localizationService.GetText("ui_mfs_title_" + uiState.mfs.type);
            view.askText = localizationService.GetText("ui_mfs_button_" + GetButtonType(uiState.mfs.type));
            view.selectAllText = localizationService.GetText("button_selectall");
            view.allFriendsText = localizationService.GetText("ui_mfs_tab_all_friends");
            view.futuramaFriendsText = localizationService.GetText("ui_mfs_tab_futurama_friends");
            // An empty string for non-invite types makes the view hide the invite label.
            view.inviteInfoText = uiState.mfs.type == TYPE_INVITE ? localizationService.GetText("ui_mfs_invite_info", settings.facebookInvite.currencyReward) : string.Empty;
            view.emptyText = localizationService.GetText("ui_mfs_empty_" + uiState.mfs.type);
            // The block duration depends on the type, and the last argument is true only on the
            // all-friends tab.
            view.friends = facebook.mfsService.GetUserList(uiState.mfs.type, GetRequestBlockTime(uiState.mfs.type), _currentTab == MFSView.ALL_TAB);
            view.showInviteInfo = uiState.mfs.type == TYPE_INVITE;
            view.Refresh();
            // The tab highlight is set after Refresh, once the list has been rebuilt.
            view.SetTab(_currentTab);
        }

        /// <summary>
        /// Substring match, with send checked before invite; a type containing "send" maps to
        /// "send", and a type containing neither maps to "ask".
        /// </summary>
        private string GetButtonType(string type) {
            if (type.Contains(TYPE_SEND)) {
                return TYPE_SEND;
            } else if (type.Contains(TYPE_INVITE)) {
                return TYPE_INVITE;
            } else {
                return TYPE_ASK;
            }
        }

        /// <summary>
        /// Invite requests use the social block duration; every other type uses the lives duration.
        /// </summary>
        private int GetRequestBlockTime(string requestType) {
            return requestType == TYPE_INVITE ? settings.requestBlockDurationSocial : settings.requestBlockDurationLives;
        }

        private void OnRequestCompleted() {
            RefreshView();
        }

        private void OnSend(List<string> selectedFriends) {
            string title = localizationService.GetText("fb_request_title_" + uiState.mfs.type);
            string message = localizationService.GetText("fb_request_message_" + uiState.mfs.type, 1);
            
            facebook.mfsService.SendRequests(uiState.mfs.type, selectedFriends, title, message, null);
        }

        private void OnClose() {
            audioService.Play(AudioId.NegativeButton);
            // The close event name is the screen id followed by "!Close".
            managedViewEvent.Dispatch(_screenId + "!Close");
        }

        private void OnSwitchTab(string tab) {
            _currentTab = tab;
            RefreshView();
        }

        /// <summary>
        /// Holds the tab string the view last reported, MFSView.ALL_TAB or MFSView.PLAYING_TAB.
        /// </summary>
        private string _currentTab;

        protected override void OnBackButtonPressed() {
            // The back button takes the same close path as the close button, passed through
            // IfAcceptingInput.
            IfAcceptingInput(() => OnClose());
        }
    }
}
