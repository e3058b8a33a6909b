/*
 * Drives a popup that shows the currency reward from settings.facebookLogin and offers invite,
 * ask-for-lives and close. Invite and ask-for-lives each write a type string into uiState.mfs and
 * then raise the same !AskFriends event, so only the stored type differs between them.
 */
using System.Collections.Generic;
using strange.extensions.mediation.impl;

namespace Alsanor.Futurama
{
	public class RewardPopupMediator : ManagedMediator<IRewardPopupView> 
	{
		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public AdvanceToNextLevelSignal advanceToNextLevel { get; set; }

		[Inject]
		public IUIState uiState { get; set; }

		[Inject]
		public ILoadingScreenService loadingScreen { get; set; }

		[Inject]
		public ITrackingService trackingService { get; set; }
		
		protected override void WireUp()
		{
			view.onInvite += OnInvite;
			view.onAskForLives += OnAskForLives;
			view.onClose += OnClose;

			// Tracks an event each time the mediator is wired up, before any button is pressed.
			trackingService.TrackEvent("FacebookLogin", new Dictionary<string, object>()
				{
					{"st1", "Popup"}
				});

		}

		protected override void TearDown()
		{
			view.onInvite -= OnInvite;
			view.onAskForLives -= OnAskForLives;
			view.onClose -= OnClose;
		}

		public override void RefreshView()
		{
			view.currencyAmountText = settings.facebookLogin.currencyReward.ToString();
			view.titleText = localizationService.GetText("ui_facebook_login_successful_title");
			view.desciptionText = localizationService.GetText("ui_facebook_login_successful_description");
			view.inviteButtonText = localizationService.GetText("ui_request_button_invite");
			view.askForLivesButtonText = localizationService.GetText("ui_request_button_lives");
		}

		private void OnInvite()
		{
			// Each handler does nothing while IsAcceptingInput is false.
			if(IsAcceptingInput())
			{
				uiState.mfs.type = "invite";

				// Without WorldMap on the screen stack, a loading screen is started and the event
				// fires from its callback; otherwise it fires at once.
				if(!uiFlow.screenStack.Contains("WorldMap"))
				{
					loadingScreen.StartLoading(delegate{
						managedViewEvent.Dispatch("!AskFriends");
					});
				}
				else
				{
					managedViewEvent.Dispatch("!AskFriends");
				}
			}
		}

		private void OnAskForLives()
		{
			if(IsAcceptingInput())
			{
				uiState.mfs.type = "ask_for_lives";

				if(!uiFlow.screenStack.Contains("WorldMap"))
				{
					loadingScreen.StartLoading(delegate{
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
			if(IsAcceptingInput())
			{
				// With FacebookLogin on the screen stack, closing advances to the next level with
				// rewards shown; otherwise only !Close is dispatched.
				if(uiFlow.screenStack.Contains("FacebookLogin"))
				{
					bool showRewards = true;
					advanceToNextLevel.Dispatch(_screenId, showRewards);
				}
				else
				{
					managedViewEvent.Dispatch("!Close");
				}
			}
		}
	}
}
