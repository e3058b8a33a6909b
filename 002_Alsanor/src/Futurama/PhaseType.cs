/*
 * Names the phases a match on the board passes through, from receiving input and rendering to
 * scoring, winning, losing and the LastHurrah steps. Values run from 0 to 39 with no gaps, and
 * None, at 0, is what an unset field holds. Every number is explicit, so adding a member shifts no
 * other value, and any stored or sent integer form stays stable only while the existing numbers
 * are kept.
 */
namespace Alsanor.Futurama
{
	public enum PhaseType : int
	{
		None = 0,
		ActivatingCompanion = 1,
		ActivatingBoost = 2,
		AdjustRefilledColors = 3,
		RenderResultingBoard = 4,
		RenderInitialBoard = 5,
		RenderDissolving = 6,
		RenderRefilling = 7,
		HandleItems = 8,
		Pausing = 9,
		Quitting = 10,
		Ready = 11,
		ReceivingInput = 12,
		RenderSnappingIn = 13,
		RenderSnappingBack = 14,
		Merging = 15,
		CleaningUp = 16,
		Winning = 17,
		Losing = 18,
		Scoring = 19,
		LastHurrahRenderItemPlacing = 20,
		LastHurrahHandleItems = 21,
		LastHurrahRenderFireworks = 22,
		LastHurrahScoring = 23,
		LastHurrahCompanionScoring = 24,
		LastHurrahCleanUp = 25,
		HandleBoost = 26,
		RenderBoostAnimation = 27,
		RenderMagneto = 28,
		SuperDroneDelivery = 29,
		RenderPregameBoostAnimation = 30,
		WaitToStartLastHurrah = 31,
		ExecuteBossMove = 32,
		FirstSessionEnd = 33,
		BuyBoost = 34,
		RenderCompanionActivation = 35,
		/// <summary>
		/// These four steps differ only by their numeric suffix and hold the consecutive values 36
		/// to 39.
		/// </summary>
		PostMoveActions1 = 36,
		PostMoveActions2 = 37,
		PostMoveActions3 = 38,
		PostMoveActions4 = 39,
	}

}
