/*
 * Connects the boost buttons view to the user's boost data, the tutorial, the game phases and the
 * UI state. DetermineState is the core: it turns tutorial step, unlock marker, level slots and
 * amount into one button state. RefreshView applies that state to every in-game boost with
 * staggered delays, and OnBoostUpdate applies it to a single boost. OnActivate routes a tap by
 * state: a tooltip, the purchase screen in tutorial or normal mode, or selecting the boost.
 * OnRegister subscribes to the model, view and signals, and OnRemove drops the same set.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Alsanor.Futurama.DefinitionRequest;
using Alsanor.Strange.Mediators;
using Alsanor.Utils.Math;
using Alsanor.Vs.Tutorial;

namespace Alsanor.Futurama
{
	public class BoostsMediator : Mediator<IBoostsView>
	{
		[Inject]
		public IRound round { get; set; }

		[Inject]
		public IGamePhases phases { get; set; }

		[Inject]
		public IBoost boost { get; set; }

		[Inject]
		public IUser user { get; set; }

		[Inject]
		public ShowBoostBubbleSignal showBoostBubble { get; set; }

		[Inject]
		public ManagedViewEventSignal managedViewEvent { get; set; }

		[Inject]
		public GameStartedSignal gameStarted { get; set; }

		[Inject]
		public AdvanceTutorialSignal advanceTutorial { get; set; }

		[Inject]
		public ShowTutorialStepSignal showTutorialStep { get; set; }

		[Inject]
		public TutorialFinishedSignal tutorialFinished { get; set; }

		[Inject]
		public ITutorial tutorial { get; set; }

		[Inject]
		public UpdateBoostsUISignal updateBoostUI { get; set; }

        [Inject]
        public PlayBoostTubeTriggerAnimationSignal playBoostTubeTriggerAnimation { get; set; }

        [Inject]
        public ILevel level { get; set; }

		[Inject]
		public IBoostsConfig boostsConfig { get; set; }

		[Inject]
		public ILocalizationService localizationService { get; set; }

		[Inject]
		public IAudioService audioService { get; set; }

		[Inject]
		public IToolTipService toolTipService { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public SetBoostPurchaseTypeSignal setBoostPurchaseType { get; set; }

		[Inject]
		public IUIState uiState { get; set; }

		[Inject]
		public TutorialInputCompletedSignal tutorialInputCompleted { get; set; }

        [Inject]
        public IEvents events { get; set; }

        /// <summary>
        /// Added to the tapped button's position, so the locked tooltip appears 300 units above it.
        /// </summary>
        readonly Vector2 TOOLTIP_OFFSET = new Vector2(0, 300);

		const float DELAY_OFFSET = 0.3f;
		/// <summary>
		/// Button i in introduction order waits DELAY_OFFSET + DELAY_INTERVAL * i seconds. For
		/// example, the third boost (i = 2) waits 0.3 + 0.8 = 1.1 s.
		/// </summary>
		const float DELAY_INTERVAL = 0.4f;

		public override void OnRegister()
		{
			boost.onSelectionChange += OnSelectionChange;
			view.onActivate += OnActivate;
			updateBoostUI.AddListener(OnBoostUpdate);
			showTutorialStep.AddListener(OnShowTutorialStep);
			gameStarted.AddListener(OnGameStarted);
			tutorialFinished.AddListener(OnTutorialFinished);
            playBoostTubeTriggerAnimation.AddListener(OnPlayBoostTubeTriggerAnimation);

			base.OnRegister();

			// The view is filled right away only when a round is already running. Otherwise it
			// waits for a signal such as game started.
			if (round.gameMode == GameMode.Running)
			{
				RefreshView(true);
			}
		}

		public override void OnRemove()
		{
			boost.onSelectionChange -= OnSelectionChange;
			view.onActivate -= OnActivate;
			updateBoostUI.RemoveListener(OnBoostUpdate);
			showTutorialStep.RemoveListener(OnShowTutorialStep);
			gameStarted.RemoveListener(OnGameStarted);
			tutorialFinished.RemoveListener(OnTutorialFinished);
            playBoostTubeTriggerAnimation.RemoveListener(OnPlayBoostTubeTriggerAnimation);

			base.OnRemove();
		}

        void OnPlayBoostTubeTriggerAnimation(BoostType type)
        {
            view.PlayBoostTubeTriggerAnimation(type);
        }

		void OnTutorialFinished()
		{
			RefreshView(false);
		}

		void OnSelectionChange()
		{
			// The accept button's enabled state follows boost.isInputComplete after each selection
			// change.
			view.ActivateAcceptButton(boost.isInputComplete);
		}

		void OnActivate(BoostType type, Vector2 position)
		{
			BoostData data = user.GetBoostData(type);
            // The state is worked out before the disabled check. For the tutorial's free boost,
            // DetermineState itself adds every other type to disabledBoosts.
            BoostButtonView.State state = DetermineState(data, type);

			// A disabled boost ignores taps completely, not even showing the locked tooltip.
			if (uiState.boostPurchase.disabledBoosts != null && uiState.boostPurchase.disabledBoosts.Contains(type))
			{
				return;
			}
				
            if (state == BoostButtonView.State.Locked)
            {
                // The localized locked text is formatted with the level that introduces this
                // boost.
                var message = localizationService.GetText("boost_locked_tooltip", boostsConfig.GetConfig(type).introductionLevel);
				toolTipService.ShowTipWithLocalizationKey(message, 
					new Vector2<float>() { x = position.x + TOOLTIP_OFFSET.x, y = position.y +  TOOLTIP_OFFSET.y },
					settings.toolTipAutoHideDelay);
                return;
            }

            if (state == BoostButtonView.State.Tutorial)
            {
                // The Tutorial state opens the purchase screen in tutorial mode in any phase.
                // Adding the type to disabledBoosts, when that list exists, makes later taps on it
                // do nothing.
                uiState.boostPurchase.isTutorial = true;
                uiState.boostPurchase.boostType = type;
                if(uiState.boostPurchase.disabledBoosts != null)
                {
                    uiState.boostPurchase.disabledBoosts.Add(type);
                }
                
                tutorialInputCompleted.Dispatch();
                advanceTutorial.Dispatch();
                managedViewEvent.Dispatch("!ShowBoostPurchase");
                return;
            }

			// The remaining states react only while taking input or buying. A Deactivated button
			// falls through both branches and does nothing.
			if (phases.currentType == PhaseType.ReceivingInput || phases.currentType == PhaseType.BuyBoost)
			{
				tutorialInputCompleted.Dispatch();

				if (state == BoostButtonView.State.Available || state == BoostButtonView.State.Free)
				{
                    // Choosing an owned or free boost while the purchase screen is open first
                    // returns to input and closes that screen.
                    if (phases.currentType == PhaseType.BuyBoost)
                    {
                        phases.Enter(PhaseType.ReceivingInput);
                        managedViewEvent.Dispatch("!BackToGame");
                    }

					// Only these three boost types have a selection sound; any other type is
					// selected silently.
					switch (type)
					{
						case BoostType.TileClear:
							audioService.Play(AudioId.BoostTileClearSelected);
							break;
						case BoostType.Hailstorm:
							audioService.Play(AudioId.BoostHailstormSelected);
							break;
						case BoostType.SuperDroneDelivery:
							audioService.Play(AudioId.BoostSuperDroneDeliverySelected);
							break;
					}

					// Setting this flag before the refresh means that, with the in-game boost
					// tutorial setting on, the tutorial's free boost now evaluates to Tutorial
					// instead of Free.
					uiState.boostInfo.boostTutorial = true;
					RefreshView(false);
					showBoostBubble.Dispatch(true, type);
					advanceTutorial.Dispatch();
				}
				else if (state == BoostButtonView.State.Buy)
				{
                    // If the purchase screen is already open, only the offered boost changes.
                    // Otherwise the phase, purchase state and screen are set up from scratch.
                    if (phases.currentType == PhaseType.BuyBoost)
                    {
                        setBoostPurchaseType.Dispatch(type);
                    }
                    else
                    {
    					phases.Enter(PhaseType.BuyBoost);
    					uiState.boostPurchase.boostType = type;
    					uiState.boostPurchase.isTutorial = false;
    					managedViewEvent.Dispatch("!ShowBoostPurchase");
                    }
				}
			}
		}

		bool IsBoosterTutorial(BoostType type)
		{
			TutorialStep step = tutorial.GetCurrentStep();
			return tutorial.isActive && step != null && step.freeBoost == type;
		}

		/// <summary>
		/// Rebuilds data for just the one boost. Animated and delay keep their defaults, false and
		/// 0, so the button changes without the intro sequence.
		/// </summary>
		void OnBoostUpdate(BoostType type)
		{
			BoostData data = user.GetBoostData(type);
			Dictionary<BoostType, BoostButtonView.Data> result;
			result = new Dictionary<BoostType, BoostButtonView.Data>()
			{
				{
					type,
					new BoostButtonView.Data()
					{
						amountText = data.amount.ToString(),
						freeText = localizationService.GetText("button_free_of_charge"),
						newState = DetermineState(data, type)
					}
                    	
				}
			};
			view.UpdateBoostButtons(result);
		}

		void OnShowTutorialStep(TutorialViewData data)
		{
			RefreshView(true);
		}

		void OnGameStarted()
		{
			RefreshView(true);
		}

		void RefreshView(bool animated)
		{
			List<BoostConfig> boosts = new List<BoostConfig>();

			// Only boosts in the Ingame context get buttons. Sorting ascending by introduction
			// level gives the earliest unlocked boosts the shortest delays.
			foreach (BoostConfig config in boostsConfig.boosts.Values)
			{
				if (config.context == BoostContext.Ingame)
				{
					boosts.Add(config);
				}
			}
			boosts.Sort((a,b) => {return a.introductionLevel - b.introductionLevel;});

			var result = new Dictionary<BoostType, BoostButtonView.Data>();

			for (int i = 0; i < boosts.Count; i++)
			{
				BoostConfig boostConfig = boosts[i];
				float delay = DELAY_OFFSET + DELAY_INTERVAL * i;

				BoostData data = user.GetBoostData(boostConfig.type);
				BoostButtonView.State newState = DetermineState(data, boostConfig.type);

				// Once a Locked boost is met, animated stays false for it and for every later
				// boost. For example, states Available, Locked, Available give true, false, false.
				animated &= newState != BoostButtonView.State.Locked;

				result.Add(
					boostConfig.type,
					new BoostButtonView.Data()
					{
						amountText = data.amount.ToString(),
						freeText = localizationService.GetText("button_free_of_charge"),
						newState = newState,
						animated = animated,
						delay = delay
					});

				if (animated)
				{
					// The appearing sound is scheduled with the same delay as its button, so the
					// two start together.
					audioService.Play(AudioId.BoostTubeAppearing, CharacterId.Default, -1, delay);
				}
			}

            view.SetEvent(events.currentEventType);
			view.UpdateBoostButtons(result);
		}

        /// <summary>
        /// Disable all other boost types from selection
        /// </summary>
        void disableOtherBoostTypes(BoostType typeToKeepEneabled)
        {
            // The list is created on first use. Every BoostType except the kept one is added,
            // never twice.
            if (uiState.boostPurchase.disabledBoosts == null)
            {
                uiState.boostPurchase.disabledBoosts = new List<BoostType>();
            }
            foreach (BoostType type in System.Enum.GetValues(typeof(BoostType)))
            {
                if (type != typeToKeepEneabled && !uiState.boostPurchase.disabledBoosts.Contains(type))
                {
                    uiState.boostPurchase.disabledBoosts.Add(type);
                }
            }
        }

		/// <summary>
		/// The states are checked in priority order. The tutorial's free boost wins even when not
		/// unlocked or not granted a slot; next comes not unlocked (Locked), then a step that
		/// disables boosts or a level without this slot (Deactivated), then amount &gt; 0
		/// (Available), else Buy. For example, owned, granted, amount 0 and allowed by the step
		/// gives Buy.
		/// </summary>
		BoostButtonView.State DetermineState(BoostData data, BoostType type)
		{
			TutorialStep step = tutorial.GetCurrentStep();

			bool boostSlotGranted = level.ingameBoosts.Contains(type);
			bool boostDeactivatedInStep = step != null && !step.boostEnabled;
			bool boostOwned = user.progressMarkers.IsSetInNormal(ProgressMarkerHelper.GetMarkerForBoostUnlocked(type));
			bool boostAvailable = data.amount > 0;
			bool isEligibleForTutorialBooster = step != null && step.freeBoost == type;
			// True only when the in-game boost tutorial setting is on and OnActivate has set the
			// boostTutorial flag. This moves the free boost from Free to Tutorial.
			bool isInputComplete = settings.buyerTutorials.inGameBoostTutorialEnabled && uiState.boostInfo.boostTutorial;

			BoostButtonView.State state;
			if (isEligibleForTutorialBooster)
			{
				// Each evaluation of the tutorial's free boost disables selection of every other
				// boost type in the shared UI state.
				disableOtherBoostTypes(type);

				if (isInputComplete)
				{
					state = BoostButtonView.State.Tutorial;
				}
				else
				{
					state = BoostButtonView.State.Free;
				}
			}
			else if (!boostOwned)
			{
				state = BoostButtonView.State.Locked;
			}
			else if (boostDeactivatedInStep || !boostSlotGranted)
			{
				state = BoostButtonView.State.Deactivated;
			}
			else if (boostAvailable)
			{
				state = BoostButtonView.State.Available;
			}
			else
			{
				state = BoostButtonView.State.Buy;
			}

			return state;
		}
	}
}
