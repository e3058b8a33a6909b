/*
 * A start-screen view that takes level data through setters and Set methods and turns it into
 * active panels, labels, stars, event stickers and character art. SetObjectives,
 * SetHardModeObjectives and SetBossCharacter each activate one of three objective panels and hide
 * the other two, so whichever of them runs last decides the panel shown. The collectibles bar is
 * built once in InitCollectibles. ShowCollectibles then slides the center container to
 * COLLECTIONS_IN_X and schedules HideCollectibles to slide it back, sharing one DOTween sequence
 * and a flag against overlapping runs. Start and cancel raise their events and hide the
 * collectibles container.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

namespace Alsanor.Futurama {

	public class StartView : WireableView, IStartView {

		/// <summary>
		/// Anchored x the center container slides to while the collectibles bar is shown;
		/// HideCollectibles returns it to COLLECTIONS_OUT_X, which is 0.
		/// </summary>
		const float COLLECTIONS_IN_X = -1000f;
		const float COLLECTIONS_OUT_X = -0f;

		/// <summary>
		/// Seconds for each slide; ShowCollectibles also adds it to collectionShowDuration so the
		/// hide is scheduled only after the slide in has finished.
		/// </summary>
		const float COLLECTIONS_ANIMATION_DURATION = 0.5f;

		public GameObject normalTitlePanel;
		public GameObject hardModeTitlePanel;

		public GameObject facebookButton;
		public GameObject collectiblesContainer;
		public GameObject collectiblesProgressPrefab;
		public GameObject collectiblesProgressContainer;
		public GameObject centerContainer;
		public RectMask2D rectMask;

		/// <summary>
		/// SetStars indexes this from 0 to 2, so it needs at least three entries.
		/// </summary>
		public GameObject[] reachedStars;
		public GameObject[] targetStars;
		public GameObject standardObjectivePanel;
		public GameObject bossObjectivePanel;
		public GameObject hardModeObjectivePanel;

		public GameObject companionDoubleChargeEventSticker;
		public GameObject extraMoveEventStricker;
		public GameObject boomBoomBombsEventSticker;
		public GameObject uberDoomliveryEventSticker;
		public GameObject rainbowDaysEventSticker;
		public GameObject hurrahMoreScoreEventStricker;
	
		public TextMeshProUGUI titleLabel;
		public TextMeshProUGUI hardModeTitleLabel;
		public TextMeshProUGUI hardModeSubtitleLabel;
		public TextMeshProUGUI objectivesDescription;
		public TextMeshProUGUI hardModeObjectivesDescription;
		public TextMeshProUGUI buttonLabel;
		public TextMeshProUGUI facebookDescriptionLabel;

		public WorldBackgroundComponent worldThumb;
		public WorldBackgroundComponent bossWorldThumb;
		public ObjectiveCollectionView objectiveIconsRoot;
		public ObjectiveCollectionView hardModeObjectiveIconsRoot;

		public TextMeshProUGUI targetText;

		public CharacterComponent characterComponent;
		public CharacterComponent bossCharacterComponent;

		public float reachedStarsUpperPos;
		public float reachedStarsLowerPos;

		public TextMeshProUGUI hardModeScoreObjectiveNumberLabel;
		public TextMeshProUGUI hardModeScoreObjectiveLabel;

		CollectiblesProgressView _collectiblesProgressView;
		/// <summary>
		/// The one running slide; AnimateCollectibles kills it before starting another so show and
		/// hide never move the container at the same time.
		/// </summary>
		Sequence _collectibleTween;

		/// <summary>
		/// Seconds the bar stays in place after sliding in; it can only be set from outside and is
		/// read when ShowCollectibles schedules the hide.
		/// </summary>
		public float collectionShowDuration { private get; set; }

		/// <summary>
		/// Both events start with an empty handler so OnStart and OnCancel can invoke them without
		/// a null check.
		/// </summary>
		public event Action onStart = () => {};
		public event Action onCancel = () => {};
		/// <summary>
		/// Assigned by InitCollectibles; until then PlaySoundIfPossible plays nothing.
		/// </summary>
		IAudioService _audioService;
		/// <summary>
		/// True from ShowCollectibles until the scheduled HideCollectibles runs; show calls in that
		/// window return early.
		/// </summary>
		bool _isAnimatingCollectibles;

		public string titleText {
			set { titleLabel.text = value; }
		}

		public string hardModeTitleText {
			set { hardModeTitleLabel.text = value; }
		}

		public string hardModeSubtitleText {
			set { hardModeSubtitleLabel.text = value; }
		}

		public string hardModeScoreObjectiveText {
			set { hardModeScoreObjectiveLabel.text = value; }
		}

		public string buttonText {
			set { buttonLabel.text = value; }
		}

		public string faceBookDescriptionText {
			set { facebookDescriptionLabel.text = value; }
		}

		/// <summary>
		/// After each set exactly one of the normal and hard-mode title panels is active.
		/// </summary>
		public bool showHardModeTitle
		{
			set
			{
				normalTitlePanel.SetActive(!value);
				hardModeTitlePanel.SetActive(value);
			}
		}

		/// <summary>
		/// Only the standard objective icons are told to hide amount labels;
		/// hardModeObjectiveIconsRoot is left as it is.
		/// </summary>
		void Awake()
		{
			objectiveIconsRoot.hideAmountLabel = true;
		}

		/// <summary>
		/// Raises the event first, then hides the collectibles container; SetCollectiblesState does
		/// not read the DateTime argument.
		/// </summary>
		public void OnStart()
		{
			onStart();
			SetCollectiblesState(false, DateTime.MinValue);
		}
		 
		public void OnCancel()
		{
			onCancel();
			SetCollectiblesState(false, DateTime.MinValue);
		}

		/// <summary>
		/// Passes the fixed string CompanionStartScreen_1 and an empty string along with the skin;
		/// a missing component only logs a warning.
		/// </summary>
		public void SetCharacter(string name, string nameTranslation, string skin) 
		{
			if (characterComponent != null) {
				characterComponent.SetCharacter (name, nameTranslation, "CompanionStartScreen_1", String.Empty, skin);
			} else {
				Log.Warning("Missing Character Component !");
			}
		}

		/// <summary>
		/// Both thumbnails get the same world, so the standard and boss panels match whichever one
		/// is shown.
		/// </summary>
		public void SetWorld(string world)
		{
			worldThumb.SetWorld(world);
			bossWorldThumb.SetWorld(world);
		}

		/// <summary>
		/// Turns on the first stars entries: stars = 2 activates indexes 0 and 1 and hides 2;
		/// values above 3 show all three, and zero or less shows none.
		/// </summary>
		public void SetStars(int stars) 
		{
			for(int i=0; i<3; i++)
			{
				reachedStars[i].SetActive(stars >= (i+1));
			}
		}

		/// <summary>
		/// The sprite is not used; only the text is shown.
		/// </summary>
		public void SetFriendTargetScore(Sprite sprite, string text)
		{
			SetTargetText(text);
		}
		
		/// <summary>
		/// Activates only the entry whose index equals currentStars and does not touch the last
		/// entry. With four targetStars and currentStars = 1, index 1 is on and 0 and 2 are off.
		/// </summary>
		public void SetStarTarget(int currentStars, string text) 
		{
			SetTargetText(text);

			for(int i=0; i<targetStars.Length-1; i++)
			{
				targetStars[i].SetActive(currentStars == i);
			}
		}
		
		public void SetNoTarget()
		{
			SetTargetText(String.Empty);
		}
		
		/// <summary>
		/// Shows the standard objective panel and hides the boss and hard-mode panels.
		/// </summary>
		public void SetObjectives(List<ObjectiveProgress> objectives, string description) 
		{
			objectivesDescription.text = description;
			objectiveIconsRoot.UpdateProgressViews(objectives, false);
			standardObjectivePanel.SetActive(true);
			bossObjectivePanel.SetActive(false);
			hardModeObjectivePanel.SetActive(false);
		}

		/// <summary>
		/// Same as SetObjectives but for the hard-mode panel, and it also writes the score
		/// objective into its number label.
		/// </summary>
		public void SetHardModeObjectives(List<ObjectiveProgress> objectives, string scoreObjective, string description) 
		{
			hardModeObjectivesDescription.text = description;
			hardModeObjectiveIconsRoot.UpdateProgressViews(objectives, false);
			hardModeScoreObjectiveNumberLabel.text = scoreObjective;
			standardObjectivePanel.SetActive(false);
			bossObjectivePanel.SetActive(false);
			hardModeObjectivePanel.SetActive(true);
		}

		void SetTargetText(string text)
		{
			targetText.text = text;
		}

		/// <summary>
		/// Replaces the objective panels with the boss panel; the last two calls come after
		/// SetCharacter so they act on the character just loaded.
		/// </summary>
		public void SetBossCharacter(string bossCharacter, string nameTranslation)
		{
			bossCharacterComponent.SetCharacter(bossCharacter, nameTranslation, "CompanionStartScreen_1", String.Empty, String.Empty);
			standardObjectivePanel.SetActive(false);
			hardModeObjectivePanel.SetActive(false);
			bossObjectivePanel.SetActive(true);
			bossCharacterComponent.CenterSpriteVersionIfNoSpineCharacter();
			bossCharacterComponent.FixNeutralBoss();
		}

		public void SetFacebookButtonActive(bool active) 
		{
			facebookButton.SetActive(active);
		}

		/// <summary>
		/// Each sticker is active only when its id matches, so at most one shows and any other id
		/// hides them all.
		/// </summary>
		public void SetEventSticker(EventTypeId eventId)
		{
			companionDoubleChargeEventSticker.SetActive(eventId == EventTypeId.DoubleCompanionCharge);
			extraMoveEventStricker.SetActive(eventId == EventTypeId.ExtraMoves);
			boomBoomBombsEventSticker.SetActive(eventId == EventTypeId.BoomBoomBombs);
			uberDoomliveryEventSticker.SetActive(eventId == EventTypeId.UeberDoomlivery);
			rainbowDaysEventSticker.SetActive(eventId == EventTypeId.RainbowDays);
			hurrahMoreScoreEventStricker.SetActive(eventId == EventTypeId.HurrahMoreScore);
		}

		/// <summary>
		/// Only the active flag is applied; endTime is not read here.
		/// </summary>
		public void SetCollectiblesState(bool active, DateTime endTime)
		{
			collectiblesContainer.SetActive(active);
		}

		/// <summary>
		/// Creates the progress view from the prefab only on the first call, parented under its
		/// container at the local origin; later calls reuse it and just run Setup again. The
		/// container is then hidden, and ShowCollectibles uses _collectiblesProgressView, so this
		/// must run first.
		/// </summary>
		public void InitCollectibles(CollectiblesProgressView.ViewData data, IAudioService audioService)
		{
			this._audioService = audioService;
			if(_collectiblesProgressView == null)
			{			
				GameObject view = GameObject.Instantiate(collectiblesProgressPrefab);
				view.transform.SetParent(collectiblesProgressContainer.transform);
				view.transform.localPosition = Vector3.zero;
				_collectiblesProgressView = view.GetComponent<CollectiblesProgressView>();
			}
			_collectiblesProgressView.Setup(data, audioService);
			collectiblesProgressContainer.SetActive(false);
		}

		/// <summary>
		/// Ignored while a show is in progress. It enables the rect mask, slides the container to x
		/// = -1000 keeping its y, and schedules HideCollectibles by name through Invoke. With
		/// collectionShowDuration = 3 the hide starts 3.5 s later: 0.5 s of slide plus 3 s on
		/// screen.
		/// </summary>
		public void ShowCollectibles()
		{
			if(_isAnimatingCollectibles)
				return;
			
			PlaySoundIfPossible(AudioId.CollectionsShowDailyCollectibleBar);

			collectiblesProgressContainer.SetActive(true);
			_collectiblesProgressView.SetShouldUpdateText(true);
			rectMask.enabled = true;

			Vector2 inverted = centerContainer.GetComponent<RectTransform>().anchoredPosition;
			Vector2 targetPosition = new Vector2(COLLECTIONS_IN_X, inverted.y);

			AnimateCollectibles(targetPosition);

			Invoke("HideCollectibles", (collectionShowDuration + COLLECTIONS_ANIMATION_DURATION));

			_isAnimatingCollectibles = true;					
		}
 
		/// <summary>
		/// Called by the Invoke timer from ShowCollectibles. It slides back to x = 0 and clears the
		/// flag at once, so a new show may start during the slide out; AnimateCollectibles then
		/// kills that slide.
		/// </summary>
		void HideCollectibles()
		{
			PlaySoundIfPossible(AudioId.CollectionsHideDailyCollectibleBar);

			Vector2 inverted = centerContainer.GetComponent<RectTransform>().anchoredPosition;
			Vector2 targetPosition = new Vector2(COLLECTIONS_OUT_X, inverted.y);

			AnimateCollectibles(targetPosition);
	
			_isAnimatingCollectibles = false;
		}

		/// <summary>
		/// Kill(false) stops the old tween where it is without completing it, so the new slide
		/// starts from the current position. Each call builds a fresh sequence holding one 0.5 s
		/// InOutQuad anchor move.
		/// </summary>
		void AnimateCollectibles(Vector2 targetPosition)
		{
			if(_collectibleTween != null && _collectibleTween.IsActive())
			{
				_collectibleTween.Kill(false);
			}
			
			var rt = centerContainer.GetComponent<RectTransform>();
			
			_collectibleTween = DOTween.Sequence();
			_collectibleTween.Append(rt.DOAnchorPos(targetPosition, COLLECTIONS_ANIMATION_DURATION).SetEase(Ease.InOutQuad));
			_collectibleTween.Play();
		}

		/// <summary>
		/// Plays with fixed extra arguments, and only once InitCollectibles has supplied an audio
		/// service.
		/// </summary>
		void PlaySoundIfPossible(AudioId audioId)
		{
			if(_audioService != null)
				_audioService.Play(audioId, CharacterId.Default, -1, 0f, 0f);
		}
	}
}
