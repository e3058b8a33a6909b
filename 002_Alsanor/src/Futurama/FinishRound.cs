/*
 * After a round, either gifts the boost newly introduced at the current level, hands off to
 * next-level advancement when a comic screen is on the UI stack, or shows the round-finished
 * screen.
 */
using strange.extensions.command.api;
using strange.extensions.command.impl;
using Alsanor.Futurama.UI.Views;


namespace Alsanor.Futurama
{
	public class FinishRound : Command
	{
		[Inject] public ILevelDataProvider levelDataProvider { get; set; }
		[Inject] public IBoostsConfig boostsConfig { get; set; }
		[Inject] public IUser user { get; set; }
		[Inject] public IUIState uiState { get; set; }
		[Inject] public ManagedViewEventSignal managedViewEvent { get; set; }
		[Inject] public ISettings settings { get; set; }
		[Inject] public AdvanceToNextLevelSignal advanceToNextLevel { get; set; }
		[Inject] public IUIFlow uiFlow { get; set; }


		public override void Execute()
		{
			var boost = boostsConfig.FindNewBoostForLevel(levelDataProvider.currentWorldIndex, levelDataProvider.currentLevelIndex);

			// The gift is granted once per boost type: the progress marker checked here is set
			// just below, and the gift is skipped while the pre-boost tutorial setting is on.
			if (boost != null &&
			    user.progressMarkers.IsSetInNormal(ProgressMarkerHelper.GetMarkerForBoostGifted(boost.type)) == false && !settings.buyerTutorials.preBoostTutorialEnabled)
			{
				user.progressMarkers.AddToNormal(ProgressMarkerHelper.GetMarkerForBoostGifted(boost.type));

				user.GetBoostData(boost.type).amount += boost.giftAmount;

				uiState.boostGift.boostConfig = boost;

				managedViewEvent.Dispatch("!GiftBoost");
			}
			else if (uiFlow.screenStack.Contains("Comic"))
			{
				// This branch runs only when the stack contains "Comic", and the flag passed to
				// advancement is fixed to true here.
				bool screenStackContainsNews = true;
				advanceToNextLevel.Dispatch(uiFlow.screenStack, screenStackContainsNews);
			}
			else
			{
				managedViewEvent.Dispatch("!RoundFinished");
			}
		}
	}
}
