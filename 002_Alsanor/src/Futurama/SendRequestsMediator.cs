/*
 * Runs the send-requests popup, which leads either to the friend-request screen or onward. Both
 * request buttons record a mode in uiState.mfs.type and dispatch "!AskFriends"; when the screen
 * stack lacks "WorldMap", that dispatch waits inside a loading screen, which OnShow ends when this
 * popup appears. Closing likewise depends on the stack: off the world map it advances to the next
 * level, on it it just closes.
 */
using System;

namespace Alsanor.Futurama
{
    public class SendRequestsMediator : ManagedMediator<ISendRequestsView>
    {

        [Inject]
        public IUIState uiState { get; set; }

        [Inject]
        public ILoadingScreenService loadingScreenService { get; set; }

        [Inject]
        public AdvanceToNextLevelSignal advanceToNextLevel { get; set; }

        protected override void WireUp()
        {
            view.onInvite += OnInvite;
            view.onAskForLifes += OnAskForLife;
            view.onClose += OnClose;
        }

        protected override void TearDown()
        {
            view.onInvite -= OnInvite;
            view.onAskForLifes -= OnAskForLife;
            view.onClose -= OnClose;
        }

        protected override void OnShow()
        {
            base.OnShow();
            // Ends the loading screen once the popup has been shown.
            loadingScreenService.FinishLoading();
        }

        public override void RefreshView()
        {
            view.titleText = localizationService.GetText("ui_request_title");
            view.infoText = localizationService.GetText("ui_request_info");
            view.inviteButtonText = localizationService.GetText("ui_request_button_invite");
            view.askForLivesButtonText = localizationService.GetText("ui_request_button_lives");
        }

        private void OnInvite()
        {
            if (IsAcceptingInput())
            {
                // Written before the dispatch; OnAskForLife writes "ask_for_lives" into the same
                // field, so the last button pressed decides the value.
                uiState.mfs.type = "invite";

                // Outside the world map, the screen change runs inside the loading screen's
                // callback; on the map it dispatches at once.
                if (!uiFlow.screenStack.Contains("WorldMap"))
                {
                    loadingScreenService.StartLoading(() =>
                    {
                        managedViewEvent.Dispatch("!AskFriends");
                    });
                }
                else
                {
                    managedViewEvent.Dispatch("!AskFriends");
                }
            }
        }

        private void OnAskForLife()
        {
            if (IsAcceptingInput())
            {
                uiState.mfs.type = "ask_for_lives";

                if (!uiFlow.screenStack.Contains("WorldMap"))
                {
                    loadingScreenService.StartLoading(() =>
                    {
                        managedViewEvent.Dispatch("!AskFriends");
                    });
                }
                else
                {
                    managedViewEvent.Dispatch("!AskFriends");
                }
            }
        }

        private void OnClose()
        {
            if (IsAcceptingInput())
            {
                if (!uiFlow.screenStack.Contains("WorldMap"))
                {
                    // Off the world map, closing advances to the next level for this screen id
                    // with evaluateConditions set to true, instead of dispatching "!Close".
                    bool evaluateConditions = true;
                    advanceToNextLevel.Dispatch(_screenId, evaluateConditions);
                }
                else
                {
                    managedViewEvent.Dispatch("!Close");
                }
            }
        }
    }
}
