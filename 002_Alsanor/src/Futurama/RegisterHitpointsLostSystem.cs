/*
 * Turns the hitpoints an item just lost into round statistics and objective updates. It records
 * the lost amount under the item's type, a collected colour for colour-objective items, and a
 * spider kill when a spider reaches zero hitpoints. Without PreventFlyUpOnce, each matching item
 * or colour objective dispatches a scored event. With that flag set, and outside the HandleBoost
 * phase, it only pushes refreshed objective progress.
 */
using System.Collections.Generic;
using System;
using strange.extensions.injector.api;

namespace Alsanor.Futurama
{
	public class RegisterHitpointsLostSystem : FuturamaSystem
	{
		[Inject]
		public IObjectives objectives {get;set;}

		[Inject]
		public IRoundStats roundStats {get;set;}

		[Inject]
		public CreateObjectiveScoredSignal createObjectiveScore{get;set;}

		[Inject]
		public ObjectiveItemScoredSignal objectiveItemScored{ get; set; }

		[Inject]
		public GetObjectiveProgressSignal getObjectiveProgress{ get; set; }

		[Inject]
		public ObjectiveProgressUpdatedSignal objectiveProgressUpdated{ get; set; }

		[Inject]
		public IGamePhases phases { get; set; }


		protected override int[] GetTypeIds()
		{
			return new []
			{
				CId.RegisterHitpointsLost,
				CId.ItemType
			};
		}

		protected override void Process(Entitas.Entity item)
		{
			RegisterHitpointsLost lost = item.GetComponent<RegisterHitpointsLost>(CId.RegisterHitpointsLost);
			ItemType itemType = item.GetComponent<ItemType>(CId.ItemType);

			// Both checks run before RegisterHitpointsLost is removed. The colour check needs
			// ItemColor and ColorObjective, and the colour itself must be an objective.
			bool isObjective = objectives.IsObjective(itemType.id);
			bool isColorObjective = ItemIsColorObjective(item);

			roundStats.AddCollectedItems(itemType.id, lost.amount);
			if(item.HasComponent(CId.ItemColor) && item.HasComponent(CId.ColorObjective))
			{
				var itemColor = item.GetComponent<ItemColor>(CId.ItemColor);
				roundStats.AddCollectedColors(itemColor.id, 1);
			}
			// Hitpoints is read here without a HasComponent check, so spider entities are expected
			// to carry it.
			if(item.HasComponent(CId.Spider) && item.GetComponent<Hitpoints>(CId.Hitpoints).amount == 0)
			{
				roundStats.AddCollectedItems(ItemTypeId.Spider, 1);
			}

			item.RemoveComponent(CId.RegisterHitpointsLost);
			if(item.HasComponent(CId.PreventFlyUpOnce) == false)
			{
				if(isObjective)
				{
					// The create signal fills the ReturnValue, which is then forwarded. One item
					// can score both an item objective and a colour objective in the same pass.
					ReturnValue<ObjectiveScored> objectiveScored = new ReturnValue<ObjectiveScored>();
					createObjectiveScore.Dispatch(ObjectiveScored.Type.Item, item, objectiveScored);
					objectiveItemScored.Dispatch(objectiveScored.value);
				}
				if(isColorObjective)
				{
					ReturnValue<ObjectiveScored> objectiveScored = new ReturnValue<ObjectiveScored>();
					createObjectiveScore.Dispatch(ObjectiveScored.Type.Color, item, objectiveScored);
					objectiveItemScored.Dispatch(objectiveScored.value);
				}
			}
			else if(phases.currentType != PhaseType.HandleBoost)
			{
				if(isObjective || isColorObjective)
				{
					var returnValue = new ReturnValue<List<ObjectiveProgress>>();
					getObjectiveProgress.Dispatch(returnValue);
					objectiveProgressUpdated.Dispatch(returnValue.value);
				}
			}
			// This runs last, so the PreventFlyUpOnce check above sees the flag as it stood before
			// this pass.
			item.PreventComponent(CId.PreventFlyUpOnce);
		}

		private bool ItemIsColorObjective(Entitas.Entity item)
		{
			return item.HasComponent(CId.ItemColor) && item.HasComponent(CId.ColorObjective) && 
				objectives.IsObjective(item.GetComponent<ItemColor>(CId.ItemColor).id);
		}
	}
}
