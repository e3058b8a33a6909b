/*
 * Builds the pregame boost buttons for the current level, handles presses on them, and runs the
 * level's pregame boost tutorial. On register and on each refresh, `_boostData` is cleared and
 * rebuilt: `UpdateButtonStates` creates one entry per pregame boost with its state, then
 * `UpdateBoostAmounts` fills in counts, free and unlimited flags. A press either moves the
 * tutorial on, toggles the boost in the shared `pregameBoost.activatedBoosts`, opens the purchase
 * view through `managedViewEvent`, or shows a tooltip. `_tutorial` is fetched once in `OnRegister`
 * and is then read by the press handler, the refresh code and `ShouldShowTutorial`.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Signals;
using Alsanor.Strange.Mediators;
using Alsanor.ThreadSafe;
using Alsanor.Utils.Math;

namespace Alsanor.Futurama
{
	public class PregameBoostMediator : Mediator<IPregameBoostView>
	{
		[Inject]
		public IUser user { get; set; }

		[Inject]
		public IPregameBoost pregameBoost { get; set; }

		[Inject]
		public ILevelDataProvider levelDataProvider { get; set; }

		[Inject]
		public ManagedViewEventSignal managedViewEvent { get; set; }

		[Inject]
		public ITutorialList tutorialList { get; set; }

		[Inject]
		public ILocalizationService localizationService { get; set; }

		[Inject]
		public IBoostsConfig boostsConfig { get; set; }

		[Inject]
		public IAudioService audioService { get; set; }

		[Inject]
		public IToolTipService toolTipService { get; set; }

		[Inject]
		public  ISettings settings { get; set; }

		[Inject]
		public  IUIState uiState { get; set; }

		[Inject]
		public  UnlockBoostsSignal unlockBoosts{ get; set; }

		[Inject]
		public IEvents events { get; set; }

		[Inject]
		public TrackFunnelSignal trackFunnel { get; set; }
		private PregameTutorial _tutorial;
		private readonly Vector2 TOOLTIP_OFFSET = new Vector2 (0, 240f);
		private readonly Dictionary<BoostType, AudioId> SELECT_BOOST_TYPE_TO_AUDIOID = new Dictionary<BoostType, AudioId> {
			{ BoostType.PrechargeCompanion, AudioId.BoostSelectPrechargeCompanion },
			{ BoostType.SuperDroneBulletBombRainbow, AudioId.BoostSelectSuperDroneBulletBombRainbow },
			{ BoostType.ColorSort, AudioId.BoostSelectColorSort }
		};

		/// <summary>
		/// Holds entries for pregame-context boosts only, keyed by boost type, and is emptied and
		/// refilled on every refresh.
		/// </summary>
		private IDictionary<BoostType, PregameBoostButton.Data> _boostData = new Dictionary<BoostType, PregameBoostButton.Data>();

		public override void OnRegister ()
		{
			base.OnRegister ();
			view.onButtonPressed += BoostPressed;
			view.onShowBoostInfo += OnShowBoostInfo;

			// Dispatched before the button states are read from the user's progress markers.
			unlockBoosts.Dispatch ();

			// `UpdateButtonStates` has to run first because it creates the entries that
			// `UpdateBoostAmounts` indexes. After the `Clear`, running them the other way round
			// would throw `KeyNotFoundException`.
			_boostData.Clear ();
			UpdateButtonStates ();
			UpdateBoostAmounts ();

			view.selectBoostText = localizationService.GetText ("boosts_select_boosts");
			string freeLabel = localizationService.GetText ("button_free_of_charge");
			view.Init (_boostData, freeLabel);
			view.SetEvent (events.currentEventType);

			ILevel currentLevel = levelDataProvider.currentLevel;
			_tutorial = tutorialList.GetPregameTutorial (currentLevel.name);

			if (ShouldShowTutorial ()) {
				// track pre-purchase tutorial start
				if (_tutorial.isBuyTutorial) { 
					// The funnel step id is the level number times 100 minus 30, so level 12 gives
					// 1170. The boost-selected event in `BoostPressed` uses minus 29, which gives
					// 1171.
					trackFunnel.Dispatch (levelDataProvider.currentLevelProgress.ToInt () * 100 + -30, 
						String.Format ("Buyer_tutorial_{0}_start", _tutorial.boostIntroduced));
				}            

				// `AdvanceTutorial` increments the step before it reads it, so the tutorial is
				// reset first.
				_tutorial.Reset ();
				AdvanceTutorial ();
			} else {
				_tutorial.Deactivate ();
			}
		}

		public override void OnRemove ()
		{
			base.OnRemove ();
			view.onButtonPressed -= BoostPressed;
			view.onShowBoostInfo -= OnShowBoostInfo;
		}

		public void RefreshView ()
		{
			_boostData.Clear ();
			UpdateButtonStates ();
			UpdateBoostAmounts ();
			view.Refresh (_boostData);
		}

		/// <summary>
		/// A state is chosen in priority order. It is `Locked` if the unlock marker is unset,
		/// `Deactivated` if this level does not allow the boost, `Activated` if the boost is
		/// already selected, and `Unlocked` otherwise. A fresh `Data` is created each time, so
		/// flags set on an earlier pass do not carry over.
		/// </summary>
		private void UpdateButtonStates ()
		{
			ILevel currentLevel = levelDataProvider.currentLevel;
			foreach (BoostConfig boostConfig in boostsConfig.boosts.Values) {
				if (boostConfig.context == BoostContext.Pregame) {
					string marker = ProgressMarkerHelper.GetMarkerForBoostUnlocked (boostConfig.type);
					PregameBoostButton.ButtonState state;
					if (!user.progressMarkers.IsSetInNormal (marker)) {
						state = PregameBoostButton.ButtonState.Locked;
					} else if (!currentLevel.pregameBoosts.Contains (boostConfig.type)) {
						state = PregameBoostButton.ButtonState.Deactivated;
					} else if (pregameBoost.activatedBoosts.Contains (boostConfig.type)) {
						state = PregameBoostButton.ButtonState.Activated;
					} else {
						state = PregameBoostButton.ButtonState.Unlocked;
					}
					_boostData [boostConfig.type] = new PregameBoostButton.Data ();
					_boostData [boostConfig.type].state = state;
				}
			}
		}

		private void UpdateBoostAmounts ()
		{
			foreach (BoostConfig boostConfig in boostsConfig.boosts.Values) {
				if (boostConfig.context == BoostContext.Pregame) {
					_boostData [boostConfig.type].isFree = boostConfig.introductionLevel == levelDataProvider.currentLevelProgress.ToInt ();
					// `isUnlimited` is only assigned further down, so this check sees the value in
					// the freshly created `Data`. The shown amount leaves out the selected copy,
					// so 3 owned and selected displays 2.
					if (!_boostData [boostConfig.type].isUnlimited) {
						_boostData [boostConfig.type].amount = user.GetBoostData (boostConfig.type).amount - (pregameBoost.activatedBoosts.Contains (boostConfig.type) ? 1 : 0);
					}

					// While a buy tutorial is being shown, every pregame boost displays zero
					// stock.
					if (ShouldShowTutorial ()) {
						if (_tutorial.isBuyTutorial) {
							_boostData [boostConfig.type].amount = 0;
						}
					}

					bool isUnlimited = false;
					// A boost counts as unlimited while its stored end time is later than the
					// current epoch time. The result is also written back to
					// `user.unlimitedBoostActive`.
					if (user.unlimitedBoostEndTimes.ContainsKey (boostConfig.type)) {
						_boostData [boostConfig.type].unlimitedEndTime = user.unlimitedBoostEndTimes [boostConfig.type];
						isUnlimited = user.unlimitedBoostEndTimes [boostConfig.type] > Alsanor.ThreadSafe.Time.EpochTime ();
					}					
					_boostData [boostConfig.type].isUnlimited = isUnlimited;
					user.unlimitedBoostActive [boostConfig.type] = isUnlimited;

					// A boost is free on the level that introduces it. Being free while `Locked`
					// or `Deactivated` is logged as an error but not changed.
					if (_boostData [boostConfig.type].isFree) {
						if (_boostData [boostConfig.type].state == PregameBoostButton.ButtonState.Locked ||
						    _boostData [boostConfig.type].state == PregameBoostButton.ButtonState.Deactivated) {
							Log.Error ("PREGAME BOOST " + boostConfig.type + " CANNOT BE FREE AND " + _boostData [boostConfig.type].state + " AT THE SAME TIME!");
						}
					}
				}
			}
		}

		/// <summary>
		/// The branches are checked in order: the tutorial step's expected boost, a usable boost
		/// (toggle on or off), a purchasable boost, and finally a tooltip.
		/// </summary>
		private void BoostPressed (BoostType boostType, Vector2 position)
		{
			Log.Info ("PREGAME BOOST: Selected " + boostType);
			// Only the boost the current tutorial step asks for takes this branch. Pressing any
			// other boost during a tutorial falls through to normal handling.
			if (_tutorial.isActive && _tutorial.GetCurrentStep ().boosterToSelect == boostType) {
				if (_tutorial.isBuyTutorial &&
				    settings.buyerTutorials.preBoostTutorialEnabled) {
					// track when Player has selected the pre-boost  in a buyer tutorial
					trackFunnel.Dispatch (levelDataProvider.currentLevelProgress.ToInt () * 100 + -29,
						String.Format ("Buyer_tutorial_{0}_step_number", boostType));
					uiState.boostPurchase.isTutorial = true;
					uiState.boostPurchase.boostType = boostType;
					managedViewEvent.Dispatch ("!ShowBoostPurchase");
				} else {				// last step to select a pre-game boost  in any tutorial
					// Outside the buy tutorial, selecting the requested boost activates it and
					// then moves to the next step.
					pregameBoost.activatedBoosts.Add (boostType);
					RefreshView ();
					AdvanceTutorial ();
				}
			} else if (CanUsePregameBoost (boostType)) {
				if (!pregameBoost.activatedBoosts.Contains (boostType)) {
					pregameBoost.activatedBoosts.Add (boostType);
					audioService.Play (SELECT_BOOST_TYPE_TO_AUDIOID [boostType]);
				} else {
					pregameBoost.activatedBoosts.Remove (boostType);
				}
				
				RefreshView ();
			} else if (CanBuyPregameBoost (boostType)) {
				audioService.Play (AudioId.BoostShopShow);
				uiState.boostPurchase.boostType = boostType;
				managedViewEvent.Dispatch ("!ShowBoostPurchase");
			} else {
				// A deactivated boost gets its own tooltip. Any other unusable, unbuyable boost
				// gets the locked text with its introduction level, and the tooltip is placed 240
				// units above the press position.
				string tooltipText = string.Empty;
				if (_boostData [boostType].state == PregameBoostButton.ButtonState.Deactivated) {
					tooltipText = localizationService.GetText ("boost_deactivated_tooltip");
				} else {
					tooltipText = localizationService.GetText ("boost_locked_tooltip", boostsConfig.GetConfig (boostType).introductionLevel);
				}
				toolTipService.ShowTipWithLocalizationKey (tooltipText, new Vector2<float> { 
					x = position.x + TOOLTIP_OFFSET.x,
					y = position.y + TOOLTIP_OFFSET.y
				}, settings.toolTipAutoHideDelay);
			}
		}

		/// <summary>
		/// When `IncrementStep` reports another step, its text and target boost go to the view.
		/// Otherwise the introduction marker is set and the view's tutorial is cleared. The view is
		/// refreshed either way, because tutorial state affects the amounts shown.
		/// </summary>
		private void AdvanceTutorial ()
		{
			if (_tutorial.IncrementStep ()) {
				PregameTutorialStep step = _tutorial.GetCurrentStep ();
				BoostConfig boostConfig = boostsConfig.GetConfig (_tutorial.boostIntroduced);

				string textKey = localizationService.GetText (step.textKey);
				if (_tutorial.isBuyTutorial) {															// pregame buy tutorial
					// Buy tutorial text is formatted with the localized plural name of the boost
					// being introduced.
					textKey = localizationService.GetText (step.textKey, localizationService.GetText (boostConfig.GetPluralLocaleString (_tutorial.boostIntroduced)));
				}
				view.InitTutorialStep (textKey, step.boosterToSelect);
			} else {
				user.progressMarkers.AddToNormal (ProgressMarkerHelper.GetMarkerForBoostIntroduction (_tutorial.boostIntroduced));					// pregame buy tutorial and usage tutorial ends
				view.ResetTutorial ();
			}
			RefreshView ();
		}

		/// <summary>
		/// Uses the user's raw stock, not the displayed amount. So an activated boost with 1 owned
		/// still passes here and can be toggled off.
		/// </summary>
		private bool CanUsePregameBoost (BoostType boostType)
		{
			return (user.GetBoostData (boostType).amount > 0 || _boostData [boostType].isUnlimited || _boostData [boostType].isFree) &&
				(_boostData [boostType].state == PregameBoostButton.ButtonState.Unlocked || _boostData [boostType].state == PregameBoostButton.ButtonState.Activated);
		}

		/// <summary>
		/// This is reached only when `CanUsePregameBoost` is false. For an `Unlocked` boost that
		/// means no stock and neither unlimited nor free, so the `&lt;= 1` check in effect passes
		/// only at zero or below.
		/// </summary>
		private bool CanBuyPregameBoost (BoostType boostType)
		{
			return user.GetBoostData (boostType).amount <= 1 && (_boostData [boostType].state == PregameBoostButton.ButtonState.Unlocked);
		}

		private void OnShowBoostInfo ()
		{
			managedViewEvent.Dispatch ("!ShowPreGameBoostInfo");
		}

		/// <summary>
		/// With no tutorial this returns false. A buy tutorial also needs the gifted marker unset
		/// and the buyer-tutorial setting on. A use tutorial needs the introduction marker unset.
		/// </summary>
		private bool ShouldShowTutorial ()
		{
			bool showTutorial = false;
			if (_tutorial != null) {
				showTutorial = _tutorial.isActive;
				if (_tutorial.isBuyTutorial) {
					// prebuy tutorial levels
					showTutorial &= !user.progressMarkers.IsSetInNormal (ProgressMarkerHelper.GetMarkerForBoostGifted (_tutorial.boostIntroduced));
					showTutorial &= settings.buyerTutorials.preBoostTutorialEnabled;
				} else if (_tutorial.isActive) {
					// boost use tutorial levels
					showTutorial &= !user.progressMarkers.IsSetInNormal (ProgressMarkerHelper.GetMarkerForBoostIntroduction (_tutorial.boostIntroduced));
				}
			}
			return showTutorial;
		}
	}
}
