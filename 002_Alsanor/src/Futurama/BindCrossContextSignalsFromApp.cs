/*
 * Binds the signals shared between contexts, each as a singleton marked CrossContext, so any
 * context resolving through the cross-context binder gets the very same signal object and a
 * Dispatch from one context reaches listeners in another. Unlike BindAppSignals, the helper here
 * chains CrossContext onto every binding, so placing a signal in this list is what makes it
 * reachable from other contexts.
 */
using strange.extensions.command.impl;
using strange.extensions.injector.api;

namespace Alsanor.Futurama
{
	public class BindCrossContextSignalsFromApp : Command
	{
		public BindCrossContextSignalsFromApp()
		{
		}

		public override void Execute()
		{
			Alsanor.Utils.Timer.Mark("BindCrossContextSignalsFromApp");
			// FrameUpdateSignal and SlowUpdateSignal are read with GetInstance by BindServices
			// when it wires the tick service, so these two bindings must exist before that command
			// executes.
			BindSignal<FrameUpdateSignal>();
			BindSignal<SlowUpdateSignal>();
			BindSignal<RefreshFromConfigSignal>();
			BindSignal<DelayedExecutionSignal>();
			BindSignal<StartGameSignal>();
			BindSignal<GameStartedSignal>();
			BindSignal<ResumeGameSignal>();
			BindSignal<CancelGameSignal>();
			BindSignal<PauseGameSignal>();
			BindSignal<RestartLevelSignal>();
			BindSignal<RemoveGameSignal>();
			BindSignal<GameLoadedSignal>();
			BindSignal<ShouldDelayLastHurrahSignal>();
			BindSignal<GameWonSignal>();
			BindSignal<StartLastHurrahSignal>();
			BindSignal<HanldePostMatchModalAndComicSignal>();
			BindSignal<HandleMatchEndSignal>();
			BindSignal<UITransitionSignal>();
			BindSignal<ManagedViewEventSignal>();
			BindSignal<MovesUpdatedSignal>();
			BindSignal<ScoreUpdatedSignal>();
			BindSignal<CompanionChargeScoredSignal>();
			BindSignal<ObjectiveProgressUpdatedSignal>();
			BindSignal<ObjectiveItemScoredSignal>();
			BindSignal<BossBattleProgressUpdatedSignal>();
			BindSignal<BossBattleTriggerComboEffectSignal>();
			BindSignal<AddMovesSignal>();
			BindSignal<AdvanceTutorialSignal>();
			BindSignal<AddHealthSignal>();
			BindSignal<ClearFinishedClimbersSignal>();
			BindSignal<SaveUserSignal>();
			BindSignal<TrackSignal>();
			BindSignal<TrackFunnelSignal>();
			BindSignal<GameEndedSignal>();
			BindSignal<CurrentLevelIndexChangedSignal>();
			BindSignal<CalculateObjectiveHitpointsSignal>();
			BindSignal<ShowGameMessageSignal>();
			BindSignal<ShowFirstSessionEndAnimationSignal>();
			BindSignal<UpdateBoostsUISignal>();
			BindSignal<ShowBoostBubbleSignal>();
			BindSignal<PlayBoostTubeTriggerAnimationSignal>();
			BindSignal<SetBoostPurchaseTypeSignal>();
			BindSignal<SetBackgroundCoverAlphaSignal>();
			BindSignal<EditorModeChangedSignal>();
			BindSignal<PreparePregameBoostsSignal>();
			BindSignal<ShowBoardSignal>();
			BindSignal<HideBoardSignal>();
			BindSignal<ShowPreGameBoostBannerSignal>();
			BindSignal<UnlockTwitchesSignal>();
			BindSignal<UpdateCollectionTimerSignal>();
			BindSignal<InitGameUISignal>();
			BindSignal<InitBossBattleUISignal>();
			BindSignal<ShowTwitcherNotificationSignal>();
			BindSignal<HideTwitcherNotificationSignal>();
			Alsanor.Utils.Timer.MarkEnd();
		}

		private IInjectionBinding BindSignal<T>()
		{
			// ToSingleton and CrossContext both modify the same binding object, which is returned
			// so further settings could be chained; Bind<T> with no To binds the signal type to
			// itself.
			return injectionBinder.Bind<T>().ToSingleton().CrossContext();
		}
	}
}
