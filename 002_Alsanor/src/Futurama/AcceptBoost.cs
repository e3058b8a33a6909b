/*
 * Base command for accepting a boost. Execute switches off viral spread, climbing, player
 * switching and warping, then lets the subclass apply its effect through ProcessBoost. It then
 * charges one use of the boost unless the previous tutorial step gave this boost type for free,
 * and records the use in the last-round statistics. Finally it refreshes the boost UI, saves the
 * user, resets the boost and enters the HandleBoost phase. Subclasses supply boostType and
 * ProcessBoost, and can use MoveTo to dispatch item moves.
 */
using strange.extensions.command.impl;
using Entitas;
using Alsanor.Utils;
using UnityEngine;

namespace Alsanor.Futurama
{
	public abstract class AcceptBoost : Command
	{
		[Inject] public IBoost boost { get; set; }
		[Inject] public IViralSpread viralSpread { get; set; }
		[Inject] public IClimber climber { get; set; }
		[Inject] public IRound round { get; set; }
		[Inject] public IUser user { get; set; }
		[Inject] public UpdateBoostsUISignal updateBoostUI { get; set; }
		[Inject] public PlayBoostTubeTriggerAnimationSignal playBoostTubeTriggerAnimation { get; set; }
		[Inject] public SaveUserSignal saveUser { get; set; }
		[Inject] public ResetBoostSelectionSignal resetBoostSelection { get; set; }
		[Inject] public IGamePhases gamePhases { get; set;}
		[Inject] public ITutorial tutorial { get; set; }
		[Inject] public ILastRoundStatistics lastRoundStatistics { get; set; }
		[Inject] public IAudioService audioService { get; set; }
		[Inject] public MoveItemToSignal moveItemTo { get; set; }
		[Inject] public IWarpField warpField { get; set; }

		protected abstract BoostType boostType {get;}

		protected void MoveTo(Entity item, int targetIndex, float duration, bool shoudldBounce = false)
		{
			var data = new MoveItemData();
			data.duration = duration;
			data.item = item;
			data.targetIndex = targetIndex;
			data.shouldBounce = shoudldBounce;
			moveItemTo.Dispatch(data);
		}

		public override void Execute ()
		{
			// These four flags are set to false before the boost is applied and are not set back
			// in this command.
			viralSpread.isSpreading = false;
			climber.shouldClimb = false;
			round.shouldSwitchPlayer = false;
			warpField.shouldWarp = false;
			ProcessBoost();
			audioService.Play(AudioId.BoostStartGeneral);
			var boostData = user.GetBoostData(boostType);
			var previousStep = tutorial.GetPreviousStep();
			// A free tutorial boost skips both the charge and the statistics. For example, if the
			// previous step's freeBoost is Hailstorm and this is the Hailstorm command, the amount
			// stays unchanged.
			if (previousStep == null || previousStep.freeBoost != boostType) {
				boostData.amount -= 1;

				// track used boosts for last round statistics
				var value = 0;
				// TryGetValue leaves value at 0 for a missing key, so the first use of a type
				// stores 1.
				lastRoundStatistics.boostsUsed.TryGetValue(boostType, out value);
				lastRoundStatistics.boostsUsed[boostType] = value + 1;

				// track used PURCHASED boosts for last round statistics
				if (boostData.amountPurchased > 0) {
					value = 0;
					lastRoundStatistics.purchasedBoostsUsed.TryGetValue(boostType, out value);
					lastRoundStatistics.purchasedBoostsUsed[boostType] = value + 1;

					// amountPurchased is only decremented while it is positive, so this step never
					// takes it below zero.
					boostData.amountPurchased -= 1;
				}
			}

			resetBoostSelection.Dispatch();
			updateBoostUI.Dispatch(boostType);
			playBoostTubeTriggerAnimation.Dispatch(boostType);
			round.lastActionType = LastActionType.UseBoost;

			// save boost changes to disc
			saveUser.Dispatch(true);

			// This runs after ProcessBoost and the signals, so a subclass that needs boost state,
			// such as boost.item, must read it inside ProcessBoost.
			boost.Reset();
			gamePhases.Enter(PhaseType.HandleBoost);
		}
		protected abstract void ProcessBoost();
	}
}
