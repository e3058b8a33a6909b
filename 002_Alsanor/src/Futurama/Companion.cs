using System;

namespace Alsanor.Futurama
{
	/// <summary>
	/// The level's companion. It charges only in the Charging state; every charged unit adds
	/// chargeModifier, and once requiredCharge is reached it is Ready. After its activation Reset
	/// empties it, and a companion that acts over several moves stays Running for movesAmount moves.
	/// </summary>
	public class Companion : ICompanion
	{
		private float _charge;

		public Companion()
		{
			state = CompanionState.None;
			previousState = CompanionState.None;
			requiredCharge = 1;
			chargeModifier = 1f;
			inputType = CompanionInputType.Tap;
		}

		public CompanionState state { get; set; }
		public CompanionState previousState { get; set; }
		public ColorId currentColor { get; set; }
		public int requiredCharge { get; set; }
		/// <summary>
		/// All charge units added this round, before the modifier.
		/// </summary>
		public int totalCharge { get; private set; }
		public float chargeModifier { get; set; }
		public string descriptionLocalizationKey { get; set; }
		public bool isCancelable { get; set; }
		public int movesAmount { get; set; }
		public int remainingMoves { get; set; }
		public CompanionInputType inputType { get; set; }

		/// <summary>
		/// The charge as a share of requiredCharge, from 0 to 1.
		/// </summary>
		public float chargeLevel
		{
			get { return requiredCharge > 0 ? Math.Min(1f, _charge / requiredCharge) : 1f; }
		}

		public bool ShouldCharge()
		{
			return state == CompanionState.Charging && chargeLevel < 1f;
		}

		public void Charge(int amount)
		{
			if (!ShouldCharge())
			{
				return;
			}

			totalCharge += amount;
			_charge = Math.Min(requiredCharge, _charge + amount * chargeModifier);
			if (chargeLevel >= 1f)
			{
				state = CompanionState.Ready;
			}
		}

		/// <summary>
		/// Takes the whole charge out and returns it as a share of requiredCharge; the companion
		/// charges again from empty.
		/// </summary>
		public float ExtractCharge()
		{
			var extracted = chargeLevel;
			_charge = 0f;
			if (state == CompanionState.Ready)
			{
				state = CompanionState.Charging;
			}

			return extracted;
		}

		/// <summary>
		/// Called once the companion has acted: the charge is spent.
		/// </summary>
		public void Reset()
		{
			_charge = 0f;
			remainingMoves = movesAmount;
			state = movesAmount > 0 ? CompanionState.Running : CompanionState.None;
		}

		public void ChargeToFull()
		{
			_charge = requiredCharge;
			state = CompanionState.Ready;
		}

		public void LevelWin()
		{
			state = CompanionState.Celebrating;
		}

		public void LevelLose()
		{
			previousState = state;
			state = CompanionState.Lose;
		}

		/// <summary>
		/// Leaves the Lose state of LevelLose: Ready when full, else Charging.
		/// </summary>
		public void ResumeWithExtraMoves()
		{
			state = chargeLevel >= 1f ? CompanionState.Ready : CompanionState.Charging;
		}
	}
}
