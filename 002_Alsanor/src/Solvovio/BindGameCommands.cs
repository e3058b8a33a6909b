/*
 * Registers, with the StrangeIoC command binder, which command class runs when each game signal is
 * dispatched. The rest of the game then drives its phases, board logic, scoring, flow, companion,
 * last-hurrah and boost steps by dispatching signals rather than by creating commands. Execute
 * calls the group methods one after another. Each group only calls the private Bind helper, which
 * forwards to commandBinder. Most bindings end in Pooled, so their command objects are recycled
 * across dispatches, and the few without it get a new command object on every dispatch. These
 * bindings have to be in place before any of the signals is dispatched, or the dispatch runs no
 * command.
 */
using strange.extensions.command.api;
using strange.extensions.command.impl;
using Alsanor.Strange.Mediators;

namespace Alsanor.Solvovio
{
    public class BindGameCommands : Command
    {
        /// <summary>
        /// Runs once, as a command itself. The split into group methods only organises the list,
        /// and each group does nothing but register bindings.
        /// </summary>
        public override void Execute()
        {
            BindGeneralCommands();
            BindInitItemCommands();
            BindPhaseCommands();
            BindBoardCommands();
            BindScoreCommands();
            BindFlowCommands();
            BindCompanionCommands();
            BindLastHurrahCommands();
            BindBoostCommands();
        }

        /// <summary>
        /// MediateView and UnbindCrossContext are bound without Pooled, so each dispatch builds a
        /// fresh command object; the rest of this group is pooled.
        /// </summary>
        private void BindGeneralCommands()
        {
            Bind<MediateViewSignal>().To<MediateView>();
            Bind<UnbindCrossContextSignal>().To<UnbindCrossContext>();
            // Pooled means the binder hands out a recycled instance of the command. Values a
            // command keeps in its own fields can still be there on its next run, so such commands
            // must set every field they read.
            Bind<TutorialInputCompletedSignal>().To<TutorialInputCompleted>().Pooled();
            Bind<ExecuteTutorialMoveSignal>().To<ExecuteTutorialMove>().Pooled();
            Bind<UpdateRoundStatsSignal>().To<UpdatedRoundStats>().Pooled();
            Bind<GetObjectiveProgressSignal>().To<GetObjectiveProgress>().Pooled();
            Bind<UpdateMovesUISignal>().To<UpdateMovesUI>().Pooled();
            Bind<UpdateBossBattleUISignal>().To<UpdateBossBattleUI>().Pooled();
            Bind<GetPrefabsToPreloadSignal>().To<GetPrefabsToPreload>().Pooled();
        }

        /// <summary>
        /// Commands that set up items: touch handling, item initialisation, and preparing or
        /// resetting the hint.
        /// </summary>
        private void BindInitItemCommands()
        {
            Bind<AddTouchesSignal>().To<AddTouches>().Pooled();
            Bind<InitItemSignal>().To<InitItem>().Pooled();
            Bind<PrepareHintSignal>().To<PrepareHint>().Pooled();
            Bind<ResetHintSignal>().To<ResetHint>().Pooled();
        }

        /// <summary>
        /// The signals that move the game from one phase to the next, together with CheckSwapping.
        /// </summary>
        private void BindPhaseCommands()
        {
            Bind<EnterReceivingInputSignal>().To<EnterReceivingInput>().Pooled();
            Bind<EnterScoringSignal>().To<EnterScoring>().Pooled();
            Bind<EnterHandleItemsSignal>().To<EnterHandleItems>().Pooled();
            Bind<EnterRenderDissolvingSignal>().To<EnterDissolving>().Pooled();
            Bind<EnterCleanUpSignal>().To<EnterCleaningUp>().Pooled();
            Bind<EnterRenderRefillingSignal>().To<EnterRenderRefilling>().Pooled();
            Bind<CheckSwappingSignal>().To<CheckSwapping>().Pooled();
        }

        /// <summary>
        /// Board mechanics. This group covers refilling, colour distribution, combo finding and
        /// processing, hits and collateral, targets, special items, reshuffling and the effects
        /// tied to them.
        /// </summary>
        private void BindBoardCommands()
        {
            Bind<HandleRefillingSignal>().To<HandleRefilling>().Pooled();
            Bind<DistributeColorsSignal>().To<DistributeColors>().Pooled();
            Bind<CreateMatchSignal>().To<CreateMatch>().Pooled();
            Bind<AddNewItemStackSignal>().To<AddNewItemStack>().Pooled();
            Bind<InitBoardItemStackSignal>().To<InitBoardItemStack>().Pooled();
            // InitBorders, HandleTapInput and HandleDragInput are the board commands bound without
            // Pooled. InitBorders receives as its injected list the indices that InitAllBoardItems
            // dispatches.
            Bind<InitBordersSignal>().To<InitBorders>();
            Bind<HandleTapInputSignal>().To<HandleTapInput>();
            Bind<HandleDragInputSignal>().To<HandleDragInput>();
            Bind<SetSelectionSignal>().To<SetSelection>().Pooled();
            Bind<MoveItemToSignal>().To<MoveItemTo>().Pooled();
            Bind<FindCombosSignal>().To<FindCombos>().Pooled();
            Bind<FindPossibleMovesSignal>().To<FindPossibleMoves>().Pooled();
            Bind<ProcessCombosSignal>().To<ProcessCombos>().Pooled();
            Bind<FindAndDissolveCombosSignal>().To<FindAndDissolveCombos>().Pooled();
            Bind<EnterPostMoveActions2Signal>().To<EnterPostMoveActions2>().Pooled();
            Bind<HitNeighborsSignal>().To<HitNeighbors>().Pooled();
            Bind<HitAllLayersSignal>().To<HitAllLayers>().Pooled();
            Bind<HitItemSignal>().To<HitItem>().Pooled();
            Bind<HitCollateralSignal>().To<HitCollateral>().Pooled();
            Bind<FindShootingTargetsSignal>().To<FindShootingTargets>().Pooled();
            Bind<FindExplosionTargetsSignal>().To<FindExplosionTargets>().Pooled();
            Bind<ExecuteBossMoveSignal>().To<ExecuteBossMove>().Pooled();
            Bind<RemoveAndScoreItemSignal>().To<RemoveAndScoreItem>().Pooled();
            Bind<AnimateDissolveItemSignal>().To<AnimateDissolveItem>().Pooled();
            Bind<FindSolvableColorsSignal>().To<FindSolvableColors>().Pooled();
            Bind<FindActivatedSignal>().To<FindActivated>().Pooled();
            Bind<RevertSwappingSignal>().To<RevertSwapping>().Pooled();
            // RefillGemSignal is the only signal here bound to two commands. One dispatch runs
            // RefillGem and then CleanUpLeakedComponents, in the order they are chained, and each
            // command is taken from its own pool.
            Bind<RefillGemSignal>().To<RefillGem>().Pooled().To<CleanUpLeakedComponents>().Pooled();
            Bind<PrepareNextMoveSignal>().To<PrepareNextMove>().Pooled();
            Bind<HandleViralSpreadingSignal>().To<HandleViralSpreading>().Pooled();
            Bind<HandleClimbingSignal>().To<HandleClimbing>().Pooled();
            Bind<HandleWarpFieldSignal>().To<HandleWarpFields>().Pooled();
            Bind<HandleSpawnClimberSignal>().To<HandleSpawnClimber>().Pooled();
            Bind<CheckClimberColorsSignal>().To<CheckClimberColors>().Pooled();
            Bind<HandleDroppingSignal>().To<HandleDroppable>().Pooled();
            Bind<CheckForViralSpreadingSignal>().To<CheckForViralSpreading>().Pooled();
            Bind<ReactivateMagnetsSignal>().To<ReactivateMagnets>().Pooled();
            Bind<SolveColorsSignal>().To<SolveColors>().Pooled();
            Bind<ShowLightningBoltEffectSignal>().To<ShowLightningBoltEffect>().Pooled();
            Bind<SpawnItemOnColorsSignal>().To<SpawnItemOnColors>().Pooled();
            Bind<FindGemClustersSignal>().To<FindGemClusters>().Pooled();
            Bind<AdjustColorSpawningPercentagesSignal>().To<AdjustColorSpawningPercentages>().Pooled();
            Bind<HandleMagnetoAnimationDoneSignal>().To<HandleMagnetoAnimationDone>().Pooled();
            Bind<RotateCannonsSignal>().To<RotateCannons>().Pooled();
            Bind<HitWheelSignal>().To<HitWheel>().Pooled();
            Bind<HandleSpawnItemSignal>().To<HandleSpawnItem>().Pooled();
            Bind<UnlockChestSignal>().To<UnlockChest>().Pooled();
            Bind<AnimateReshuffleSignal>().To<AnimateReshuffle>().Pooled();
            Bind<ReshuffleGemsSignal>().To<ReshuffleGems>().Pooled();
            Bind<HitAllItemsSignal>().To<HitAllItems>().Pooled();
            Bind<EnsureMinDroppableCountSignal>().To<EnsureMinDroppableCount>().Pooled();
            Bind<EatItemSignal>().To<EatItem>().Pooled();
        }

        /// <summary>
        /// Scoring of combos and item hits, the win check, score texts and the objective-scored
        /// entries.
        /// </summary>
        private void BindScoreCommands()
        {
            Bind<ScoreComboSignal>().To<ScoreCombo>().Pooled();
            Bind<ScoreItemHitsSignal>().To<ScoreItemHits>().Pooled();
            Bind<CheckWinningConditionsSignal>().To<CheckWinningConditions>().Pooled();
            Bind<AddScoreTextsSignal>().To<AddScoreTexts>().Pooled();
            Bind<CreateObjectiveScoredSignal>().To<CreateObjectiveScored>().Pooled();
            Bind<CreateScoreObjectiveScoredSignal>().To<CreateScoreObjectiveScored>().Pooled();
        }

        /// <summary>
        /// End-of-move, win, loss and last-hurrah-finished handling, with input and move setup, the
        /// post-move phase and the vending machines.
        /// </summary>
        private void BindFlowCommands()
        {
            Bind<HandleEndOfMoveSignal>().To<HandleEndOfMove>().Pooled();
            Bind<HandleWinSignal>().To<HandleWin>().Pooled();
            Bind<HandleLossSignal>().To<HandleLoss>().Pooled();
            Bind<HandleLastHurrahFinishedSignal>().To<HandleLastHurrahFinished>().Pooled();
            Bind<InitInputSignal>().To<InitInput>().Pooled();
            Bind<InitMoveSignal>().To<InitMove>().Pooled();
            Bind<HandlePostMovePhase4Signal>().To<HandlePostMovePhase4>().Pooled();
            Bind<ExecuteVendingMachinesSignal>().To<ExecuteVendingMachines>().Pooled();
        }

        /// <summary>
        /// Companion commands: choosing a new colour, and getting, marking and resetting targets.
        /// </summary>
        private void BindCompanionCommands()
        {
            Bind<SetNewCompanionColorSignal>().To<SetNewCompanionColor>().Pooled();
            Bind<MarkTargetsSignal>().To<MarkTargets>().Pooled();
            Bind<GetCompanionTargetsSignal>().To<GetCompanionTargets>().Pooled();
            Bind<ResetTargetsSignal>().To<ResetTargets>().Pooled();
        }

        /// <summary>
        /// Commands for each stage of the last hurrah: item placing, companion scoring, handle
        /// items, scoring, fireworks and cleanup.
        /// </summary>
        private void BindLastHurrahCommands()
        {
            Bind<LastHurrahHandleItemPlacingSignal>().To<LastHurrahHandleItemPlacing>().Pooled();
            Bind<LastHurrahScoreCompanionSignal>().To<LastHurrahScoreCompanion>().Pooled();
            Bind<LastHurrahEnterHandleItemsSignal>().To<LastHurrahEnterHandleItems>().Pooled();
            Bind<LastHurrahEnterScoringSignal>().To<LastHurrahEnterScoring>().Pooled();
            Bind<LastHurrahEnterRenderFireworksSignal>().To<LastHurrahEnterRenderFireworks>().Pooled();
            Bind<LastHurrahEnterCleanupSignal>().To<LastHurrahEnterCleanup>().Pooled();
        }

        /// <summary>
        /// Signals such as ActivateTileClearBoost, HandleBoostWithoutInput and AcceptHailstormBoost
        /// are the injected instances that InitBoostInfo stores in boost.info, so dispatching them
        /// from that table runs the commands bound here.
        /// </summary>
        private void BindBoostCommands()
        {
            Bind<ActivateTileClearBoostSignal>().To<ActivateTileClearBoost>().Pooled();
            Bind<HandleTileClearBoostSignal>().To<HandleTileClearBoost>().Pooled();
            Bind<AcceptTileClearBoostSignal>().To<AcceptTileClearBoost>().Pooled();
            Bind<HandleBoostWithoutInputSignal>().To<HandleBoostWithoutInput>().Pooled();
            Bind<AcceptHailstormBoostSignal>().To<AcceptHailstormBoost>().Pooled();
            Bind<ActivateItemSwapBoostSignal>().To<ActivateItemSwapBoost>().Pooled();
            Bind<HandleItemSwapBoostSignal>().To<HandleItemSwapBoost>().Pooled();
            Bind<ActivateBoostWithoutInputSignal>().To<ActivateBoostWithoutInput>().Pooled();
            Bind<ResetBoostSelectionSignal>().To<ResetBoostSelection>().Pooled();
            Bind<AcceptSuperDroneDeliveryBoostSignal>().To<AcceptSuperDroneDeliveryBoost>().Pooled();
            Bind<DeductPregameBoostsSignal>().To<DeductPregameBoost>().Pooled();
            Bind<HandlePregameBoostsSignal>().To<HandlePregameBoosts>().Pooled();
            Bind<ExecutePregameBoostSignal>().To<ExecutePregameBoost>().Pooled();
            Bind<HandleColorSortSignal>().To<HandleColorSort>().Pooled();
            Bind<EnterRenderBoostsSignal>().To<EnterRenderBoosts>().Pooled();
            Bind<HandleBoostRenderingFinishedSignal>().To<HandleBoostRenderingFinished>().Pooled();
        }

        /// <summary>
        /// Shortens each registration to Bind&lt;TSignal&gt;() and returns the binding so callers
        /// can chain To and Pooled. Every call goes to the inherited commandBinder.
        /// </summary>
        private ICommandBinding Bind<T>()
        {
            return commandBinder.Bind<T>();
        }
    }
}
