/*
 * Draws one world card on the meta map: character, star progress or mastered badge, background
 * shade, and the level nodes shown when unfolded. Init applies a WorldInfo, sizes the card by
 * world index, and either builds the level nodes for the selected world or starts folded at
 * FOLD_HEIGHT. ToggleFold switches between folded and full height, animated or at once, and builds
 * the level nodes on the first unfold.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Alsanor.Futurama
{
	public class MetaMapWorldView : MonoBehaviour
	{
		/// <summary>
		/// Full heights: world 0 uses 720, world 1 uses 1200, worlds 2 to 12 use 1438 and world 13
		/// onward 2530.
		/// </summary>
		private const float PREFFERED_HEIGHT_WORLD00 = 720f;
		private const float PREFFERED_HEIGHT_WORLD01 = 1200f;
		private const float PREFFERED_HEIGHT_WORLD = 1438f;
		private const float PREFFERED_HEIGHT_WORLD_50 = 2530f;
		private const int FIRST_WORLD_WITH_50_LEVELS = 13;
		
		private float _preferredHeight;
		/// <summary>
		/// True while the card shows only its FOLD_HEIGHT header; the fold routines read it before
		/// ToggleFold flips it.
		/// </summary>
		private bool _folded;
		private bool _lockedStateDisplayed;
		private MetaMapCharacter _metaMapCharacter;

		public MetaMapLevelContainer levelContainer;
		public LayoutElement layoutElement;
		public Image starProgressIcon;
		public TextMeshProUGUI starProgress;
		public Image starProgressBar;
		public Image starProgressBarBG;
		public Image backgroundImage;
		public Image masteredImage;
		public GameObject masteredFrame;
		public TextMeshProUGUI masteredLabel;

		private MetaMapMediator.WorldInfo _info;
		private float FOLD_DURATION = 0.2f;
		private float FOLD_HEIGHT = 340f;
		public List<GameObject> hideFolded = new List<GameObject>();

		public List<FriendProgressData> friends { private get; set; }

		public void Init(MetaMapMediator.WorldInfo info, string buttonText, string lockedText, string comingSoonText, string masteredText)
		{
			_info = info;
			_metaMapCharacter = GetComponentInChildren<MetaMapCharacter>();

			_metaMapCharacter.SetIndex(info.worldIndex, info.worldName, info.character);
			_metaMapCharacter.localizedName = info.localizedName;
			_metaMapCharacter.localizedButtonLabel = buttonText;
			_metaMapCharacter.localizedButtonLockedLabel = lockedText;
			_metaMapCharacter.localizedNameLockedLabel = comingSoonText;
			_metaMapCharacter.localizedComingSoonLabel = comingSoonText;
			_metaMapCharacter.localizedNameText = info.localizedName;
			_metaMapCharacter.comingSoonText = comingSoonText;
			_metaMapCharacter.lockedText = lockedText;
			_metaMapCharacter.SetLockState(info);

			starProgress.text = string.Format("{0}/{1}", info.currentStars, info.totalStars);
			// Fraction of stars earned for the bar; e.g. 30 of 75 fills 0.4.
			starProgressBar.fillAmount = (float)info.currentStars / info.totalStars;
			masteredLabel.text = masteredText;

			// The counter and bar are hidden once all stars are earned, when the mastered frame
			// replaces them, and for coming-soon worlds.
			bool starProgressShouldBeVisible = info.currentStars != info.totalStars && info.status != MetaMapMediator.WorldStatus.ComingSoon;
			starProgressIcon.gameObject.SetActive(starProgressShouldBeVisible);
			starProgress.gameObject.SetActive(starProgressShouldBeVisible);
			starProgressBar.gameObject.SetActive(starProgressShouldBeVisible);
			starProgressBarBG.gameObject.SetActive(starProgressShouldBeVisible);

			bool masteredViewShouldBeVisible = info.currentStars == info.totalStars;
			masteredFrame.SetActive(masteredViewShouldBeVisible);
			masteredLabel.gameObject.SetActive(masteredViewShouldBeVisible);
			masteredImage.gameObject.SetActive(masteredViewShouldBeVisible);

			// The full height is set first; an unselected card then overrides it with FOLD_HEIGHT
			// and hides its fold elements.
			InitLayout(info.worldIndex);
			levelContainer.InitWorldConnection(_info);

			if (info.selected)
			{
				RefreshLevelNodes();
			}
			else
			{
				layoutElement.preferredHeight = FOLD_HEIGHT;
				ToggleAdditionalFoldElements(false);
				_folded = true;
			}

			// Cards with any lock are grey; open ones alternate white and light grey by even and
			// odd world index.
			if (info.HasAnyLock())
			{
				backgroundImage.color = new Color(.85f, .85f, .85f, 1f);
			}
			else if (info.worldIndex % 2 == 0)
			{
				backgroundImage.color = new Color(1f, 1f, 1f, 1f);
			}
			else
			{
				backgroundImage.color = new Color(.92f, .92f, .92f, 1f);
			}
		}

		private void InitLayout(int worldIndex)
		{
			switch (worldIndex)
			{
				case 0:
					_preferredHeight = PREFFERED_HEIGHT_WORLD00;
					break;
				case 1:
					_preferredHeight = PREFFERED_HEIGHT_WORLD01;
					break;
				default:
					_preferredHeight = worldIndex < FIRST_WORLD_WITH_50_LEVELS ? PREFFERED_HEIGHT_WORLD : PREFFERED_HEIGHT_WORLD_50;
					break;
			}

			layoutElement.preferredHeight = _preferredHeight;
		}

		public void SetLockedStateDisplayed(bool lockedState)
		{
			_lockedStateDisplayed = lockedState;
			_metaMapCharacter.selected = lockedState;
		}

		public void ToggleLockedStateDisplayed()
		{
			SetLockedStateDisplayed(!_lockedStateDisplayed);
		}

		public bool IsLockedByDate()
		{
			return _info.status == MetaMapMediator.WorldStatus.LockedDate;
		}

		public bool IsLocked()
		{
			return _info.status == MetaMapMediator.WorldStatus.Locked;
		}

		public bool IsComingSoon()
		{
			return _info.status == MetaMapMediator.WorldStatus.ComingSoon;
		}

		public void ToggleFold(bool animated = true, bool showGoTo = true)
		{
			// StartCoroutine runs FoldAnimated up to its first yield right away, so both it and
			// Fold read _folded before the flip below.
			if (animated)
				StartCoroutine(FoldAnimated(showGoTo));
			else
				Fold();

			_folded = !_folded;

			// Only an unfold builds level nodes, and RefreshLevelNodes skips a container that
			// already has children.
			if (!_folded)
			{
				RefreshLevelNodes();
			}
		}

		private void RefreshLevelNodes()
		{
			// An empty container means the nodes were never built; friends and the collectibles
			// marker are added only with that first build.
			if (levelContainer.transform.childCount == 0)
			{
				levelContainer.InitLevelNodes(_info);

				if (friends != null)
				{
					levelContainer.AddFriends(friends);
				}

				if (_info.collectiblesLevelIndex != MetaMapMediator.WorldInfo.COLLECTIBLES_INACTIVE)
				{
					levelContainer.SetCollectiblesLevelIndex(_info.collectiblesLevelIndex);
				}
			}
		}

		private IEnumerator FoldAnimated(bool showGoTo)
		{
			var folded = _folded;

			// Unfolding grows the height before showing the extra elements, and folding hides them
			// before shrinking, so they appear only at full height.
			if (folded)
			{
				if (showGoTo)
					_metaMapCharacter.selected = true;

				yield return StartCoroutine(OpenClose(FOLD_HEIGHT, _preferredHeight, FOLD_DURATION));
				ToggleAdditionalFoldElements(folded);
			}
			else
			{
				_metaMapCharacter.selected = false;
				ToggleAdditionalFoldElements(folded);
				yield return StartCoroutine(OpenClose(_preferredHeight, FOLD_HEIGHT, FOLD_DURATION));
			}
		}

		private void Fold()
		{
			var folded = _folded;

			if (folded)
			{
				layoutElement.preferredHeight = _preferredHeight;
			}
			else
			{
				if (_metaMapCharacter != null)
					_metaMapCharacter.selected = false;

				layoutElement.preferredHeight = FOLD_HEIGHT;
			}

			ToggleAdditionalFoldElements(folded);
		}

		private void ToggleAdditionalFoldElements(bool show)
		{
			// Hiding also hides the level container; showing leaves the container as it is.
			if (!show)
			{
				levelContainer.Hide();
			}

			foreach (var gameObject in hideFolded)
			{
				gameObject.SetActive(show);
			}
		}

		private IEnumerator OpenClose(float from, float to, float duration)
		{
			float current = from;
			float time = 0f;
			var delay = new WaitForEndOfFrame();

			// Mathf.Lerp clamps its factor to 1, so current equals to once time passes duration
			// and the loop ends; e.g. 0.2 s at 60 frames per second takes about 12 frames.
			while (current != to)
			{
				current = Mathf.Lerp(from, to, time / duration);
				layoutElement.preferredHeight = current;
				time += Time.deltaTime;
				yield return delay;
			}

			yield return null;
		}

		void OnDestroy()
		{
			StopAllCoroutines();
		}
	}
}
