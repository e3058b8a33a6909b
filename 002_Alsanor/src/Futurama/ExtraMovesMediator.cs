/*
 * Drives the out-of-moves screen that offers extra moves. WireUp hooks the view's buy, continue
 * and offer events and fills texts. OnShow plays sounds and decides whether this showing is a free
 * tutorial purchase, stored in _tutorialMode for BuyMoves to read. RefreshView prices the next
 * package from the number already bought this round and builds objective rows. Buying either
 * grants tutorial moves directly or hands off to buyExtraMoves. Continuing gives up, hides the
 * board and later moves on to the lost screen. The offer button opens the starter pack.
 */
using UnityEngine;
using System.Collections.Generic;
using Alsanor.ThreadSafe;

namespace Alsanor.Futurama
{
	using Time = Alsanor.ThreadSafe.Time;

	public class ExtraMovesMediator : ManagedMediator<IExtraMovesView>
    {
        [Inject] public ISettings settings { get; set; }
        [Inject] public HandleGiveUpSignal handleGiveUp { get; set; }
		[Inject] public BuyExtraMovesSignal buyExtraMoves { get; set; }
		[Inject] public IPricing pricing { get; set; }
		
		[Inject] public ILastRoundStatistics lastRoundStatistics { get; set; }
        [Inject] public HideBoardSignal hideBoard { get; set; }
        [Inject] public DelayedExecutionSignal delayedExecution { get; set; }
        [Inject] public ILevelDataProvider levelDataProvider { get; set; }
        [Inject] public IUIState uiState { get; set; }

        [Inject] public IEvents events { get; set; }
		
		[Inject] public IUser user { get; set; }
		[Inject] public AddMovesSignal addMoves { get; set; }
		[Inject] public SaveUserSignal saveUser { get; set; }
		[Inject] public TrackFunnelSignal trackFunnel { get; set; }
		
		private const string OFFER_TYPE_STARTER_PACK = "starterpack";
		/// <summary>
		/// True only between an OnShow that met the tutorial conditions and the first tutorial
		/// purchase.
		/// </summary>
		private bool _tutorialMode = false;

        protected override void WireUp()
        {
            view.onBuyMoves += BuyMoves;
            view.onContinue += Continue;
            view.onShowOffer += ShowOffer;
            RefreshView();
        }
		
		protected override void TearDown()
		{
			view.onBuyMoves -= BuyMoves;
			view.onContinue -= Continue;
			view.onShowOffer -= ShowOffer;
		}

		protected override void OnShow()
		{
			audioService.Play(AudioId.OutOfMoves);
			audioService.Play(AudioId.CharacterOutOfMoves, levelDataProvider.currentLevel.characterId);
			
			base.OnShow();
			// The tutorial shows only when enabled in settings, the user carries the newUser
			// marker, and the free post-booster has not yet been claimed.
			if((settings.buyerTutorials.postBoostTutorialEnabled) && 
				!user.progressMarkers.IsSetInNormal("FreePostBoosterClaimed") && 
				user.progressMarkers.IsSetInNormal("newUser"))
			{
				_tutorialMode = true;
				// The finger appears only on the first showing; its marker is saved at once, so
				// later showings skip it.
				view.ShowTutorial(!user.progressMarkers.IsSetInNormal("tutorialFinger"));
				if(!user.progressMarkers.IsSetInNormal("tutorialFinger"))
				{
					user.progressMarkers.AddToNormal("tutorialFinger");
					saveUser.Dispatch(true);
				}
			}
			else
			{
				_tutorialMode = false;
				view.HideTutorial();
			}
		}

        public override void RefreshView()
        {
            // The package depends on how many extra moves were bought this round, so repeated
            // purchases can cost and contain different amounts.
            var postGamePackage = pricing.GetPostGamePackage(lastRoundStatistics.extraMovesBought);
            var moves = postGamePackage.moves;

            var active = false;
            if (events.currentEventType == EventTypeId.DoubleExtraMoves)
            {
                // During the double extra moves event, a package of 5 moves is shown as 10. The
                // flag also switches the description containers through UpdateObjectiveProgress.
                moves *= 2;
                active = true;
            }

            view.buttonBuyMovesText = localizationService.GetText("button_extramoves_buymoves", moves);
            view.buttonContinueText = localizationService.GetText("button_extramoves_continue");
            view.descriptionText = localizationService.GetText("button_extramoves_description", moves);
			view.tutorialFreeText = localizationService.GetText("ui_buyer_tutorial_free");

            view.buttonBuyMovesPriceText = postGamePackage.price.ToString();
			
			view.offerAviable = ShouldShowStarterPack();
			view.offerType = OFFER_TYPE_STARTER_PACK;
			
            UpdateObjectiveProgress(active);
        }
		
		private void BuyMoves()
        {
            IfAcceptingInput(() =>
            {
				if(_tutorialMode)
				{
					// Tutorial path: grants the configured moves with no payment, still counts as
					// a purchase, marks the free booster claimed and saves the user.
					addMoves.Dispatch(settings.buyerTutorials.postBoostTutorialExtraMoves);
					lastRoundStatistics.extraMovesBought += 1;

					audioService.Play(AudioId.SpendCurrency);
					user.progressMarkers.AddToNormal("FreePostBoosterClaimed");
					saveUser.Dispatch(true);
					_tutorialMode = false;
					// Funnel step is level progress times 100 plus 45; level progress 12 gives
					// 1245.
					trackFunnel.Dispatch((levelDataProvider.currentLevelProgress.ToInt() * 100) + 45, "Buyer_tutorial_moves_end");
					managedViewEvent.Dispatch("!Resume");
	
					view.HideTutorial();

				}
				else
				{
					buyExtraMoves.Dispatch(true);
			}
            });
        }

        private void Continue()
        {
            IfAcceptingInput(() =>
            {
                // Quits this screen and gives up. After half of the board hide phase, the lost
                // screen follows.
                managedViewEvent.Dispatch(_screenId + "!Quit");
                handleGiveUp.Dispatch();
                bool hide = false;
                hideBoard.Dispatch(hide);

                // The delayed callback uses the signal reference captured here rather than reading
                // the field when it runs.
                ManagedViewEventSignal signal = managedViewEvent;
                delayedExecution.Dispatch(settings.view.lastHurrahBoardHidePhaseDuration * 0.5f, () =>
                {
                    signal.Dispatch("!ContinueToLost");
                });
            });
        }
		
		private void ShowOffer()
		{
            ManagedViewEventSignal signal = managedViewEvent;
			// The callback is installed before the shop opens, so the screen returns to extra
			// moves whether or not the purchase succeeds.
			uiState.shop.onPurchaseFinished = (success) =>
			{
				// always dispatch the event even when purchase was not successful
                signal.Dispatch("!AskForExtraMoves");
			};

			IfAcceptingInput(() => managedViewEvent.Dispatch("!ShowStarterPack"));
		}

        private void UpdateObjectiveProgress(bool eventActive)
        {
            string title; string subtitle; List<ObjectiveProgress> progress;

            // Near completion, only unfinished objectives are listed, with remaining counts.
            // Otherwise every objective is shown as collected/target.
            if (IsAlmost(lastRoundStatistics.objectivesCompletedFraction))
            {
                title = localizationService.GetText("ui_extramoves_title_almost");
                subtitle = localizationService.GetText("ui_extramoves_text_almost");
                // FormatObjectivesForAlmost builds a new List. FormatObjectives returns the list
                // it was given, edited in place.
                progress = FormatObjectivesForAlmost(lastRoundStatistics.objectivesProgress) as List<ObjectiveProgress>;
            }
            else
            {
                title = localizationService.GetText("ui_extramoves_title");
                subtitle = string.Empty;
                progress = FormatObjectives(lastRoundStatistics.objectivesProgress) as List<ObjectiveProgress>;
            }

            var postGamePackage = pricing.GetPostGamePackage(lastRoundStatistics.extraMovesBought);
            string moves = localizationService.GetText("ui_extramoves_moves");

            view.Init(title, subtitle, moves, progress, postGamePackage.boosts, eventActive);
        }

        private IList<ObjectiveProgress> FormatObjectives(IList<ObjectiveProgress> progress)
        {
            foreach (ObjectiveProgress objectiveProgress in progress)
            {
                // Collected 3 of target 10 displays "3/10".
                objectiveProgress.displayText = string.Format("{0}/{1}", objectiveProgress.collected, objectiveProgress.target);
            }
            return progress;
        }

        private IList<ObjectiveProgress> FormatObjectivesForAlmost(IList<ObjectiveProgress> progress)
        {
            List<ObjectiveProgress> result = new List<ObjectiveProgress>();

            foreach (var objectiveProgress in progress)
            {
                if (!objectiveProgress.isComplete)
                {
                    // Shows what is still missing: target 10 with 7 collected displays "3".
                    objectiveProgress.displayText = (objectiveProgress.target - objectiveProgress.collected).ToString();
                    result.Add(objectiveProgress);
                }
            }
            return result;
        }

        private bool IsAlmost(float completionPercentage)
        {
            return completionPercentage >= settings.completionPercentageAlmost;
        }

		private bool ShouldShowStarterPack()
		{
			// The pack shows inside a window that opens at the unlock time and lasts
			// timerHours*3600 epoch seconds. With an unlock time of 1000 and 2 hours, it shows
			// while 1000 <= now < 8200. An unlock time of 0 or less, or an earlier purchase, hides
			// it.
			int currentTime = Time.EpochTime();
            return settings.starterPackOnExtraMovesScreen && 
			         user.starterPackUnlockTime > 0 && 
			        (currentTime >= user.starterPackUnlockTime) && 
			        (currentTime < user.starterPackUnlockTime + pricing.starterPack.timerHours * 3600) &&
			        !user.hasBoughtStarterPack;
		}
	}
}
