/*
 * Drives the in-game HUD: it switches between the normal and boss-battle layouts, pushes moves,
 * score and objective progress into child views, plays hint and cascade messages, and raises
 * pause, objective and star events. The objective and star events keep no handlers of their own.
 * Their add and remove accessors pass each subscriber straight to objectiveCollectionView or
 * scoreView, so those fields must be assigned before anyone subscribes. Awake puts the labels and
 * the moves warning into a hidden state, and Init then picks the layout. The boss HUD is only
 * looked up in Init's boss branch.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Alsanor.Futurama;
namespace Alsanor.Futurama {
	public class GameHUDView : WireableView, IGameHUDView {

		public GameHUDMovesView movesView;
		public ObjectiveCollectionView objectiveCollectionView;
		public ScoreView scoreView;
		public GameTextMessage hintMessageLabel;
		public GameTextMessage cascadeMessageLabel;
		public GameObject normalHUDContainer;
		public GameObject bossBattleHUDContainer;
		public Button pauseButton;
		public Material deactivatedMaterial;

		/// <summary>
		/// Set only by Init when isBossBattle is true; while it stays null, animationsActive
		/// reports the objective collection instead.
		/// </summary>
		private BossBattleHUDView _bossBattleHudView;

		public event System.Action onPause = delegate { };

		public event System.Action onObjectiveFlyUpBegin {
			add { objectiveCollectionView.onObjectiveFlyUpBegin += value; }
			remove { objectiveCollectionView.onObjectiveFlyUpBegin -= value; }
		}

		public event System.Action onObjectiveFlyUpEnd {
			add { objectiveCollectionView.onObjectiveFlyUpEnd += value; }
			remove { objectiveCollectionView.onObjectiveFlyUpEnd -= value; }
		}

		public event System.Action onObjectiveCompleted {
			add { objectiveCollectionView.onObjectiveCompleted += value; }
			remove { objectiveCollectionView.onObjectiveCompleted -= value; }
		}

		/// <summary>
		/// Star events come from scoreView, which only Init's normal branch initialises with the
		/// star positions.
		/// </summary>
		public event System.Action<int> onStarReached {
			add { scoreView.onStarActivated += value; }
			remove { scoreView.onStarActivated -= value; }
		}
				
		public string movesText {
			set { movesView.movesLabel.text = value; }
		}

		/// <summary>
		/// Reading reports whether the relevant HUD animation is running. Writing false clears the
		/// objective animations through CleanUp, and writing true does nothing.
		/// </summary>
		public bool animationsActive {
			get {
				if (_bossBattleHudView != null) {
					return _bossBattleHudView.comboAnimationActive;
				}
				return objectiveCollectionView.animationsActive;
			}
			set { 
				if(!value) {
					objectiveCollectionView.CleanUp();
				}
			}
		}

		void Awake() {
			movesView.movesLeftWarn = false;
			hintMessageLabel.gameObject.SetActive(false);
			cascadeMessageLabel.gameObject.SetActive(false);
		}

		/// <summary>
		/// The two containers are toggled as opposites: isBossBattle true hides normalHUDContainer
		/// and shows bossBattleHUDContainer. starPosition and thousandsSeparator are used only in
		/// the normal case.
		/// </summary>
		public void Init(bool isBossBattle, IList<int> starPosition, string thousandsSeparator, bool eventActive) {
			normalHUDContainer.SetActive(!isBossBattle);
			bossBattleHUDContainer.SetActive(isBossBattle);
			movesView.SetEventActive(eventActive);
			if (!isBossBattle) {
				scoreView.Init(starPosition, thousandsSeparator);
				hintMessageLabel.gameObject.SetActive(false);
			} else {
				_bossBattleHudView = bossBattleHUDContainer.GetComponent<BossBattleHUDView> ();
				_bossBattleHudView.Mediate(_bossBattleHudView);
			}
		}

		public void RefreshMoves(string moves, bool warning, bool animated) {
			movesView.movesAmountLabel.text = moves;
			movesView.movesLeftWarn = warning;
		}

		public void RefreshScore(int score, bool animated) {
			scoreView.SetScore(score, animated);
		}

		public void RefreshObjectiveProgress(List<ObjectiveProgress> progress, bool animated) {
			objectiveCollectionView.UpdateProgressViews(progress, animated);
		}

		public void OnPause() {
			onPause();
		}

		/// <summary>
		/// Cascade goes to the cascade label with the "Cascade" trigger; every other message type
		/// goes to the hint label with the "Companion" trigger.
		/// </summary>
		public void ShowGameMessage (string text, GameMessageType type) {
			if (type == GameMessageType.Cascade) {
				ShowCascadeMessage(text);
			} else {
				ShowCompanionMessage(text);
			}
		}

		public void ObjectiveItemScored(ObjectiveScored objectiveScored) {
			objectiveCollectionView.CountDownObjective(objectiveScored);
		}

		private void ShowCompanionMessage(string text) {
			hintMessageLabel.text = text;
			hintMessageLabel.Show("Companion");
		}

		private void ShowCascadeMessage(string text) {
			cascadeMessageLabel.text = text;
			cascadeMessageLabel.Show("Cascade");
		}

		/// <summary>
		/// A null material makes the Image fall back to Unity's default UI material, while a
		/// disabled button is drawn with deactivatedMaterial.
		/// </summary>
		public void SetPauseButtonActive(bool active) {
			pauseButton.interactable = active;
			pauseButton.GetComponent<Image>().material = (active) ? null : deactivatedMaterial;
		}
	}
}
