/*
 * Registers every game phase and fills each with the systems it runs. InitSystems has to come
 * first: it creates and injects one instance of each system, and AddPhase runs its init handler at
 * once, so the fields must already be set. Most phases start from a render or handle-items set
 * plus extra systems, and phases added with a signal type get that signal as onFinish. The same
 * system instance goes into many phases, so any state it holds is shared between them.
 */
using System;
using Entitas;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
	public class InitGamePhases : Command
	{
		/// <summary>
		/// Each field holds the single system instance added to every phase that uses it.
		/// </summary>
		IFuturamaSystem _updatePosition;
		IFuturamaSystem _movingPath;
		IFuturamaSystem _renderPosition;
		IFuturamaSystem _renderOpacity;
		IFuturamaSystem _renderLayers;
		IFuturamaSystem _explosions;
		IFuturamaSystem _bulletShooting;
		IFuturamaSystem _cannonShooting;
		IFuturamaSystem _bombShooting;
		IFuturamaSystem _starShooting;
		IFuturamaSystem _colorSolving;
		IFuturamaSystem _colorExploding;
		IFuturamaSystem _colorShooting;
		IFuturamaSystem _colorSweeping;
		IFuturamaSystem _stopSpreading;
		IFuturamaSystem _addItemView;
		IFuturamaSystem _delayedAddItemView;
		IFuturamaSystem _scoreItem;
		IFuturamaSystem _removeItem;
		IFuturamaSystem _deactivateMagnet;
		IFuturamaSystem _resolveDamage;
		IFuturamaSystem _delayedActivating;
		IFuturamaSystem _registerHitpointsLost;
		IFuturamaSystem _chargingCompanion;
		IFuturamaSystem _playSoundSystem;
		IFuturamaSystem _renderItemEventsSystem;
		IFuturamaSystem _delayFinishingPhaseSystem;
		IFuturamaSystem _delayedMergingSystem;
		/// <summary>
		/// A second DelayedAddItemViewSystem instance, separate from _delayedAddItemView; only
		/// PostMoveActions4 uses it.
		/// </summary>
		IFuturamaSystem _delayedAddItemViewSystem;
		IFuturamaSystem _createSuperGems;
		IFuturamaSystem _removeItemEventsBaseDelay;
		IFuturamaSystem _adjustRefilledColors;
		IFuturamaSystem _updateViewColor;
		IFuturamaSystem _moveSpiderSystem;
		IFuturamaSystem _handOverSubViewSystem;
		IFuturamaSystem _rotateSystem;
		IFuturamaSystem _resolveAttack;
		IFuturamaSystem _resolveColorCombo;
		IFuturamaSystem _playSoundOnLayerHit;
		IFuturamaSystem _lockingSystem;
		IFuturamaSystem _unlockingSystem;
		IFuturamaSystem _vendingMachineSystem;

		[Inject]
		public IGamePhases phases { get; set; }

		public override void Execute()
		{
			// Must run before the phases below, or the handlers and Add calls would receive null
			// systems.
			InitSystems();
			// These first four phases get only the render set and no onFinish signal.
			AddPhase(PhaseType.RenderInitialBoard, (IPhase phase) => InitRenderBoardPhase(phase));
			AddPhase(PhaseType.ReceivingInput, (IPhase phase) => InitRenderBoardPhase(phase));
			AddPhase(PhaseType.ActivatingBoost, (IPhase phase) => InitRenderBoardPhase(phase));
			AddPhase(PhaseType.ActivatingCompanion, (IPhase phase) => InitRenderBoardPhase(phase));
			AddPhase<EnterHandleItemsSignal>(PhaseType.RenderCompanionActivation, (IPhase phase) => InitRenderBoardPhase(phase));
			AddPhase<HandleMagnetoAnimationDoneSignal>(PhaseType.RenderMagneto, (IPhase phase) => InitRenderBoardPhase(phase));
			AddPhase<EnterCleanUpSignal>(PhaseType.RenderDissolving, (IPhase phase) => InitRenderBoardPhase(phase));
			AddPhase<CheckSwappingSignal>(PhaseType.RenderSnappingIn, (IPhase phase) => InitRenderBoardPhase(phase));
			AddPhase<EnterReceivingInputSignal>(PhaseType.RenderSnappingBack, (IPhase phase) => InitRenderBoardPhase(phase));
			AddPhase<HandleRefillingSignal>(PhaseType.RenderRefilling, (IPhase phase) => InitRenderBoardPhase(phase));
			// The init handler runs inside AddPhase, so the render systems come first and the
			// damage, scoring, unlocking and charging systems follow in this order.
			AddPhase<HandlePostMovePhase4Signal>(PhaseType.RenderResultingBoard, (IPhase phase) => InitRenderBoardPhase(phase))
				.Add(_playSoundOnLayerHit)
				.Add(_resolveDamage)
				.Add(_resolveColorCombo)
				.Add(_resolveAttack)
				.Add(_registerHitpointsLost)
				.Add(_scoreItem)
				.Add(_unlockingSystem)
				.Add(_chargingCompanion);
			AddPhase<EnterReceivingInputSignal>(PhaseType.SuperDroneDelivery, (IPhase phase) => InitRenderBoardPhase(phase));
			AddPhase<EnterScoringSignal>(PhaseType.HandleItems, (IPhase phase) => InitHandleItemsPhase(phase));
			//Last Hurrah Phases
			AddPhase<LastHurrahScoreCompanionSignal>(PhaseType.LastHurrahRenderItemPlacing, (IPhase phase) => InitRenderBoardPhase(phase))
				.Add(_scoreItem);
			// A null handler and no signal type give a phase with no systems and no onFinish.
			AddPhase(PhaseType.LastHurrahCompanionScoring, null);
			AddPhase<LastHurrahEnterScoringSignal>(PhaseType.LastHurrahHandleItems, (IPhase phase) => InitHandleItemsPhase(phase))
				.Remove(_cannonShooting);//the only real difference to PhaseType.HandleItems
			// No init handler: this phase runs only scoring, layer-hit sound and damage, then
			// fires LastHurrahEnterRenderFireworksSignal.
			AddPhase<LastHurrahEnterRenderFireworksSignal>(PhaseType.LastHurrahScoring)
				.Add(_scoreItem).Add(_playSoundOnLayerHit).Add(_resolveDamage);
			AddPhase<LastHurrahEnterCleanupSignal>(PhaseType.LastHurrahRenderFireworks, (IPhase phase) => InitRenderBoardPhase(phase));
			AddPhase<HandleLastHurrahFinishedSignal>(PhaseType.LastHurrahCleanUp)
				.Add(_removeItem);
			// Scoring runs no render systems and finishes with EnterRenderDissolvingSignal.
			AddPhase<EnterRenderDissolvingSignal>(PhaseType.Scoring).Add(_stopSpreading)
				.Add(_playSoundOnLayerHit)
				.Add(_resolveDamage)
				.Add(_resolveColorCombo)
				.Add(_resolveAttack)
				.Add(_registerHitpointsLost)
				.Add(_scoreItem)
				.Add(_chargingCompanion);
			// CleaningUp and AdjustRefilledColors both finish with EnterRenderRefillingSignal.
			AddPhase<EnterRenderRefillingSignal>(PhaseType.CleaningUp)
				.Add(_unlockingSystem)
				.Add(_removeItem)
			    .Add(_createSuperGems)
				.Add(_delayedActivating);
			AddPhase<EnterRenderRefillingSignal>(PhaseType.AdjustRefilledColors)
				.Add(_adjustRefilledColors);
			// Phases with neither handler nor signal type are registered empty.
			AddPhase(PhaseType.None);
			AddPhase(PhaseType.Ready);
			AddPhase(PhaseType.Pausing);
			AddPhase(PhaseType.BuyBoost);
			AddPhase(PhaseType.Winning, (IPhase phase) => InitRenderBoardPhase(phase));
			AddPhase(PhaseType.Losing, (IPhase phase) => InitRenderBoardPhase(phase));
			AddPhase(PhaseType.Quitting);
			AddPhase(PhaseType.WaitToStartLastHurrah);
			AddPhase(PhaseType.ExecuteBossMove);
			AddPhase(PhaseType.FirstSessionEnd);
			AddPhase<EnterRenderBoostsSignal>(PhaseType.HandleBoost, (IPhase phase) => InitHandleItemsPhase(phase))
				.Add(_playSoundOnLayerHit)
				.Add(_resolveDamage)
				.Add(_resolveColorCombo)
				.Add(_resolveAttack)
				.Add(_registerHitpointsLost)
				.Add(_scoreItem);
			AddPhase<HandleBoostRenderingFinishedSignal>(PhaseType.RenderBoostAnimation, (IPhase phase) => InitRenderBoardPhase(phase));
			AddPhase<ExecutePregameBoostSignal>(PhaseType.RenderPregameBoostAnimation, (IPhase phase) => InitRenderBoardPhase(phase));
			AddPhase<EnterPostMoveActions2Signal>(PhaseType.PostMoveActions1, (IPhase phase) => InitRenderBoardPhase(phase));
			AddPhase<EnterHandleItemsSignal>(PhaseType.PostMoveActions2, (IPhase phase) => InitRenderBoardPhase(phase));
			// PostMoveActions4 has no render set; it adds delayed views through the second
			// DelayedAddItemViewSystem instance.
			AddPhase<HandleEndOfMoveSignal>(PhaseType.PostMoveActions4)
				.Add(_rotateSystem)
				.Add(_moveSpiderSystem)
				.Add(_delayedAddItemViewSystem)
				.Add(_handOverSubViewSystem)
				.Add(_registerHitpointsLost)
				.Add(_scoreItem);

		}

		/// <summary>
		/// Each system is built with new and injected; four of them are created and injected
		/// without being stored in a field.
		/// </summary>
		void InitSystems()
		{
			_updatePosition = CreateSystem<UpdatePositionSystem>();
			_renderPosition = CreateSystem<RenderPositionSystem>();
			_renderOpacity = CreateSystem<RenderOpacitySystem>();
			_renderLayers = CreateRenderSystem(CId.BoardItemLayer, new int[] { CId.ViewComponent, CId.BoardItemLayer, CId.UpdateLayer });
			_explosions = CreateSystem<ExplodingSystem>();
			_bulletShooting = CreateSystem<BulletShootingSystem>();
			_cannonShooting = CreateSystem<CannonShootingSystem>();
			_bombShooting = CreateSystem<BombShootingSystem>();
			_starShooting = CreateSystem<StarShootingSystem>();
			_colorSolving = CreateSystem<ColorSolvingSystem>();
			_colorExploding = CreateSystem<ColorExplodingSystem>();
			_colorShooting = CreateSystem<ColorShootingSystem>();
			_colorSweeping = CreateSystem<ColorSweepingSystem>();
			_stopSpreading = CreateSystem<StopViralSpreadingSystem>();
			_addItemView = CreateSystem<AddItemViewSystem>();
			_delayedAddItemView = CreateSystem<DelayedAddItemViewSystem>();
			_scoreItem = CreateSystem<ScoreItemSystem>();
			_removeItem = CreateSystem<RemoveItemSystem>();
			_deactivateMagnet = CreateSystem<DeactivateMagnetSystem>();
			_resolveDamage = CreateSystem<ResolveDamageSystem>();
			_resolveAttack = CreateSystem<ResolveAttackSystem>();
			_resolveColorCombo = CreateSystem<ResolveColorComboSystem>();
			_delayedActivating = CreateSystem<ActivateTriggeredSystem>();
			_registerHitpointsLost = CreateSystem<RegisterHitpointsLostSystem>();
			_chargingCompanion = CreateSystem<ChargingCompanionSystem>();
			_playSoundSystem = CreateSystem<PlaySoundSystem>();
			_renderItemEventsSystem = CreateSystem<RenderItemEventsSystem>();
			_delayFinishingPhaseSystem = CreateSystem<DelayingFinishingPhaseSystem>();
			_movingPath = CreateSystem<MoveSystem>();
			_delayedMergingSystem = CreateSystem<DelayedMergingSystem>();
			_delayedAddItemViewSystem = CreateSystem<DelayedAddItemViewSystem>();
			_createSuperGems = CreateSystem<CreateSuperGemsSystem>();
			_removeItemEventsBaseDelay = CreateSystem<RemoveItemEventsBaseDelaySystem>();
			_adjustRefilledColors = CreateSystem<AdjustRefilledColorsSystem>();
			_updateViewColor = CreateSystem<UpdateViewColorSystem>();
			_playSoundOnLayerHit = CreateSystem<PlaySoundAtLayerHitSystem>();
			_lockingSystem = CreateSystem<ComponentLockingSystem>();
			_unlockingSystem = CreateSystem<ComponentUnlockingSystem>();
			_moveSpiderSystem = CreateSystem<MoveSpiderSystem>();
			_handOverSubViewSystem = CreateSystem<HandOverSubViewSystem>();
			CreateSystem<SpiderCleanupSystem>();
			_rotateSystem = CreateSystem<RotateSystem>();
			CreateSystem<ReloadBeforeHandleItemSystem>();
			CreateSystem<ReloadAfterSwapSystem>();
			CreateSystem<MoveNibblonianSystem>();
		}

		/// <summary>
		/// Render set added in this order: sound and merging, view creation, locking and color,
		/// movement and position updates, rendering, events and opacity, with the phase-finish
		/// delay last.
		/// </summary>
		void InitRenderBoardPhase(IPhase phase)
		{
			phase.Add(_playSoundSystem)
				.Add(_delayedMergingSystem)
				.Add(_addItemView)
				.Add(_delayedAddItemView)
				.Add(_lockingSystem)
				.Add(_updateViewColor)
				.Add(_movingPath)
				.Add(_updatePosition)
				.Add(_renderPosition)
				.Add(_renderLayers)
				.Add(_renderItemEventsSystem)
				.Add(_removeItemEventsBaseDelay)
				.Add(_renderOpacity)
				.Add(_delayFinishingPhaseSystem);
		}

		/// <summary>
		/// Handle-items set: explosions, the shooting systems, color systems and magnet
		/// deactivation; LastHurrahHandleItems later removes cannon shooting from it.
		/// </summary>
		void InitHandleItemsPhase(IPhase phase)
		{
			phase.Add(_explosions)
				.Add(_bulletShooting)
				.Add(_cannonShooting)
				.Add(_starShooting)
				.Add(_bombShooting)
				.Add(_colorSolving)
				.Add(_colorExploding)
				.Add(_colorShooting)
				.Add(_colorSweeping)
				.Add(_deactivateMagnet);
		}

		/// <summary>
		/// Uses the parameterless constructor, then injects dependencies through the injection
		/// binder before returning.
		/// </summary>
		T CreateSystem<T>() where T : IFuturamaSystem, new()
		{
			T system = new T ();
			injectionBinder.injector.Inject (system);
			return system;
		}

		T CreateSubSystem<T>() where T : IReactiveSubEntitySystem, new()
		{
			T system = new T ();
			injectionBinder.injector.Inject (system);
			return system;
		}

		/// <summary>
		/// Creates and registers the phase first, which runs the init handler, then sets onFinish
		/// to the injected instance of the signal type.
		/// </summary>
		FuturamaPhase AddPhase<T>(PhaseType type, Action<IPhase> initHandler = null) where T: Signal
		{
			var phase = AddPhase(type, initHandler);
			phase.onFinish = injectionBinder.GetInstance<T> ();
			return phase;
		}

		/// <summary>
		/// Registers the phase under its type before running the init handler; a null handler
		/// leaves it empty.
		/// </summary>
		FuturamaPhase AddPhase(PhaseType type, Action<IPhase> initHandler = null)
		{
			var phase = new FuturamaPhase ();
			phases.Add (type, phase);
			if(initHandler != null) {
				initHandler(phase);
			}
			return phase;
		}

		/// <summary>
		/// The object initializer sets cid and typeIds, then cid is assigned again after Inject so
		/// it keeps the passed value.
		/// </summary>
		IFuturamaSystem CreateRenderSystem(int cid, int[] typeIds)
		{
			var system = new RenderLayersSystem {
				cid = cid,
				typeIds = typeIds
			};
			injectionBinder.injector.Inject (system);
			system.cid = cid;
			return system;
		}
	}
}
