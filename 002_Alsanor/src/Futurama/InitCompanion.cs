/*
 * Sets up the companion for the current level. It sets the charge threshold, whether activation
 * can be cancelled and tap input, then binds ActivateCompanionSignal to a command chosen by the
 * level's companion type. Every branch also binds PostSwapCompanionSignal and
 * MoveEndCompanionSignal to the default commands and stores a description localization key on the
 * companion. Only after those bindings does it dispatch the new-color signal and, during the
 * double-charge event, double the charge modifier.
 */
using System;
using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class InitCompanion : Command
	{
		[Inject]
		public IRound round { get; set; }
		[Inject]
		public ILevel level { get; set; }
		[Inject]
		public ILevelDataProvider levelDataProvider { get; set; }
		[Inject]
		public ISettings settings { get; set; }
		[Inject]
		public ICompanion companion { get; set; }
		[Inject]
		public SetNewCompanionColorSignal setNewCompanionColor { get; set; }
		[Inject]
		public IUser user { get; set; }
		[Inject]
		public IEvents events { get; set; }

		public override void Execute()
		{
			// Clamps the level value to at least 1, so 0 or a negative value becomes 1 while 5
			// stays 5; the default branch below overrides it.
			companion.requiredCharge = Math.Max(level.companionRequiredCharge, 1);
			// Cancelable once the current position is at or past the settings threshold: with
			// world 2, level 3 as threshold, world 2 level 5 and world 3 level 0 qualify, world 2
			// level 2 and world 1 level 9 do not.
			companion.isCancelable = levelDataProvider.currentWorldIndex > settings.companionNotCancelableUntil.world || 
				(levelDataProvider.currentWorldIndex == settings.companionNotCancelableUntil.world && 
					levelDataProvider.currentLevelIndex >= settings.companionNotCancelableUntil.level);
			companion.inputType = CompanionInputType.Tap;
			switch(level.companionType)
			{
				case CompanionTypeId.ColorChanger:
					BindCompanionSignal<ActivateColorChangerCompanion> ();
					BindDefaultRoundEndPostSwap();
					SetDescriptionLocalizationKey("ui_companion_activate_colorchanger");
					break;
				case CompanionTypeId.InstaBomb:
					BindCompanionSignal<ActivateInstaBombCompanion> ();
					BindDefaultRoundEndPostSwap();
					SetDescriptionLocalizationKey("ui_companion_activate_instabomb");
					break;
				case CompanionTypeId.BombClassic:
					BindCompanionSignal<ActivateInkSplashCompanion> ();
					BindDefaultRoundEndPostSwap();
					SetDescriptionLocalizationKey("ui_companion_activate_bombclassic");
					break;
				case CompanionTypeId.StarDroid:
					BindCompanionSignal<ActivateStarDroidCompanion> ();
					BindDefaultRoundEndPostSwap();
					SetDescriptionLocalizationKey("ui_companion_activate_stardroid");
					break;
				case CompanionTypeId.ColorCollect:
					BindCompanionSignal<ActivateColorCollectCompanion> ();
					BindDefaultRoundEndPostSwap();
					SetDescriptionLocalizationKey("ui_companion_activate_colorcollect");
					break;
				case CompanionTypeId.Magneto:
					BindCompanionSignal<ActivateMagnetoCompanion> ();
					BindDefaultRoundEndPostSwap();
					SetDescriptionLocalizationKey("ui_companion_activate_magneto");
					break;
				case CompanionTypeId.ColumnBurster:
					BindCompanionSignal<ActivateColumnBursterCompanion> ();
					BindDefaultRoundEndPostSwap();
					SetDescriptionLocalizationKey("ui_companion_activate_columnburster");
					break;
				case CompanionTypeId.RowBurster:
					BindCompanionSignal<ActivateRowBursterCompanion> ();
					BindDefaultRoundEndPostSwap();
					SetDescriptionLocalizationKey("ui_companion_activate_rowburster");
					break;
				case CompanionTypeId.Snake:
					BindCompanionSignal<ActivateSnakeCompanion> ();
					BindDefaultRoundEndPostSwap();
					SetDescriptionLocalizationKey("ui_companion_activate_snake");
					break;
				case CompanionTypeId.InkNeighbors:
					BindCompanionSignal<ActivateInkNeighborsCompanion> ();
					BindDefaultRoundEndPostSwap();
					SetDescriptionLocalizationKey("ui_companion_activate_inkneighbors");
					break;
				case CompanionTypeId.ColorBucket:
					BindCompanionSignal<ActivateColorBucketCompanion> ();
					BindDefaultRoundEndPostSwap();
					SetDescriptionLocalizationKey("ui_companion_activate_colorbucket");
					break;
				case CompanionTypeId.Nibblonian:
					BindCompanionSignal<ActivateNibblonian> ();
					BindDefaultRoundEndPostSwap();
					SetDescriptionLocalizationKey("ui_companion_activate_nibblonian");
					break;
				case CompanionTypeId.Shotgun:
					BindCompanionSignal<ActivateShotgunCompanion> ();
					BindDefaultRoundEndPostSwap();
					SetDescriptionLocalizationKey("ui_companion_activate_shotgun");
					break;
				// Any other type gets the default activation command and the colorchanger
				// description key, and requiredCharge is raised to int.MaxValue, replacing the
				// clamped level value.
				default:
					BindCompanionSignal<ActivateDefaultCompanion>();
					companion.requiredCharge = int.MaxValue;
					BindDefaultRoundEndPostSwap();
					SetDescriptionLocalizationKey("ui_companion_activate_colorchanger");
					break;
			}
			// Dispatched only after the companion fields and signal bindings for this level are in
			// place.
			setNewCompanionColor.Dispatch();
			if (events.currentEventType == EventTypeId.DoubleCompanionCharge) {
				// Multiplies the existing modifier instead of setting it, so 1.5 becomes 3; this
				// applies to the default branch as well.
				companion.chargeModifier *= 2f;
			}
		}

		/// <summary>
		/// Shared by every branch: post-swap and move-end always go to the default commands.
		/// </summary>
		void BindDefaultRoundEndPostSwap() {
			BindPostSwapCompanionSignal<PostSwapDefaultCompanion>();
			BindMoveEndCompanionSignal<MoveEndDefaultCompanion>();
		}

		/// <summary>
		/// Binds the command type to ActivateCompanionSignal with pooled instances; the two helpers
		/// below do the same for the post-swap and move-end signals.
		/// </summary>
		void BindCompanionSignal<TCommand>()
		{
			commandBinder.Bind<ActivateCompanionSignal>().To<TCommand>().Pooled();
		}

		void BindPostSwapCompanionSignal<TCommand>()
		{
			commandBinder.Bind<PostSwapCompanionSignal>().To<TCommand>().Pooled();
		}

		void BindMoveEndCompanionSignal<TCommand>()
		{
			commandBinder.Bind<MoveEndCompanionSignal>().To<TCommand>().Pooled();
		}

		void SetDescriptionLocalizationKey(string key) {
			companion.descriptionLocalizationKey = key;
		}

		void SetMovesAmount(int movesAmount)
		{
			companion.movesAmount = movesAmount;
		}
	}
}
