/*
 * Applies a destroyed item's attack value in boss levels. The damage goes to the player opposite
 * the current one, and a positive attack also builds a Damage objective event and sends it to the
 * boss battle UI.
 */
using strange.extensions.injector.api;

namespace Alsanor.Futurama
{
	public class ResolveAttackSystem : FuturamaSystem
	{
		[Inject]
		public IRound round { get; set; }

		[Inject]
		public IBossBattle bossBattle { get; set; }

		[Inject]
		public ILevel level { get; set; }

		[Inject]
		public UpdateBossBattleUISignal updateBossBattleUI { get; set; }

		[Inject]
		public CreateObjectiveScoredSignal createObjectiveScored { get; set; }

		
		protected override int[] GetTypeIds()
		{
			return new[]
			{
				CId.AttackValue,
				CId.Destroyed
			};
		}

		protected override void Process(Entitas.Entity item)
		{
			if(level.hasBoss)
			{
				int attackValue = item.GetComponent<AttackValue>(CId.AttackValue).amount;
				// If the boss is acting, the user takes the damage; otherwise the boss does.
				// During the user's turn, an attack of 3 adds 3 to the boss's damage.
				PlayerTypeId playerType = round.currentPlayerType == PlayerTypeId.Boss ? PlayerTypeId.User : PlayerTypeId.Boss;
				bossBattle.players[playerType].damage += attackValue;

				if(attackValue > 0)
				{
					var objectiveScored = new ReturnValue<ObjectiveScored>();
					createObjectiveScored.Dispatch(ObjectiveScored.Type.Damage, item, objectiveScored);
					updateBossBattleUI.Dispatch(objectiveScored.value);
				}
			}
			// AttackValue is removed in every level, boss or not, so each value is handled once.
			item.RemoveComponent(CId.AttackValue);
		}
	}
}
