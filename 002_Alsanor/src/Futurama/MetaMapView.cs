/*
 * Renders the meta map as a scrolling list of world cards and turns taps into events for the
 * mediator. Refresh creates one MetaMapWorldView per WorldInfo and records the selected world as
 * both loaded and selected; each time the view is enabled a coroutine scrolls the content toward
 * that world. SelectWorld unfolds a tapped world on the first tap and raises onWorldSelected on a
 * second tap. Disabling folds the map back to the loaded world.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Alsanor.Strange.Mediators;
using UnityEngine;

namespace Alsanor.Futurama
{
	public class MetaMapView : MediatableView, IMetaMapView
	{
		private readonly Vector2 SNAP_POSITION_OFFSET = new Vector2(0, 150);
		private List<MetaMapWorldView> _worldViews = new List<MetaMapWorldView>();
		private Vector2 _originalLocalPointerPosition;
		private Vector2 _originalPanelLocalPosition;
		private bool _inTransition;
		/// <summary>
		/// _loadedWorldIndex is the world flagged selected in the data; _selectedWorldIndex is the
		/// one unfolded now, and they differ only while another world is being browsed.
		/// </summary>
		private int _loadedWorldIndex;
		private int _selectedWorldIndex;

		public GameObject scrollView;
		public GameObject worldPrefab;
		public GameObject worldsContainer;
		public RectTransform scrollRect;
		public RectTransform scrollContent;

		public event Action<int> onWorldSelected = (a) => { };
		public event Action<int, int> onLevelSelected = (a, b) => { };
		public event Action onWorldUnfold = () => { };
		public event Action onEnable = () => { };

		public List<MetaMapMediator.WorldInfo> worldInfos { private get; set; }

		public string buttonText { private get; set; }

		public string buttonLockedText { private get; set; }

		public string comingSoonText { private get; set; }

		public string masteredText { private get; set; }

		public List<List<FriendProgressData>> friendsData { private get; set; }

		private void OnEnable()
		{
			onEnable();
			
			// Coroutines cannot start on an inactive object, so the intro scroll is skipped when a
			// parent is inactive.
			if (gameObject.activeInHierarchy)
			{
				StartCoroutine(AnimateIntroScroll(0.5f, 0.2f));
			}
		}

		public void Refresh()
		{
			// delete old world nodes
			foreach (Transform child in worldsContainer.transform)
			{
				Destroy(child.gameObject);
				_worldViews = new List<MetaMapWorldView>();
			}

			// reversely create world nodes and add them to content view 
			for (var i = worldInfos.Count - 1; i >= 0; i--)
			{
				var metaMapDataWorldInfo = worldInfos[i];

				var worldView = Instantiate(worldPrefab);
				worldView.transform.SetParent(worldsContainer.transform);
				worldView.transform.localScale = Vector3.one;
				worldView.transform.localPosition = Vector3.zero;

				var script = worldView.GetComponent<MetaMapWorldView>();

				if (friendsData != null && metaMapDataWorldInfo.worldIndex < friendsData.Count)
					script.friends = friendsData[metaMapDataWorldInfo.worldIndex];

				script.Init(metaMapDataWorldInfo, buttonText, buttonLockedText, comingSoonText, masteredText);
				_worldViews.Insert(0, script);

				if (metaMapDataWorldInfo.selected)
				{
					_loadedWorldIndex = _selectedWorldIndex = metaMapDataWorldInfo.worldIndex;
				}
			}
		}

		private IEnumerator AnimateIntroScroll(float duration, float startDelay = 0)
		{
			float time = 0;
			var loopDelay = new WaitForEndOfFrame();
			yield return new WaitForSeconds(startDelay);
			// Vector2.Max clamps per component; e.g. content 5000 high gives a y limit of -3080,
			// so a snap target of -4000 becomes -3080.
			Vector2 targetPosition = Vector2.Max(scrollListMaxTopPosition, GetWorldSnapTargetPosition());
			var startPosition = scrollContent.anchoredPosition;

			while (time < duration)
			{
				// Linear move over duration seconds of frame time; the assignment after the loop
				// sets the exact end position.
				scrollContent.anchoredPosition = Vector2.Lerp(startPosition, targetPosition, time / duration);
				time += Time.deltaTime;
				yield return loopDelay;
			}

			scrollContent.anchoredPosition = Vector2.Max(scrollListMaxTopPosition, targetPosition);
		}

		private void OnDisable()
		{
			ResetSelectedWorldToLoadedWorld();

			StopAllCoroutines();
			_inTransition = false;
		}

		private void OnItemSelected(int index)
		{
			if (!_inTransition) onWorldSelected(_selectedWorldIndex);
		}

		private Vector2 scrollListMaxTopPosition
		{
			// Content size minus a 1920 height, negated; e.g. content 1080 by 5000 gives (-1080,
			// -3080).
			get { return -(scrollContent.sizeDelta - new Vector2(0, 1920f)); }
		}

		private Vector2 GetWorldSnapTargetPosition()
		{
			RectTransform currentWorld = (RectTransform) _worldViews[_loadedWorldIndex].transform;
			// For worlds with more than 25 levels the snap goes to the current level node instead
			// of the card, when that node's index is above 25.
			if (ProgressHelper.LevelCountForWorld(_loadedWorldIndex) > 25)
			{
				var currentLevelNode = _worldViews[_loadedWorldIndex].levelContainer.GetCurrentLevelNode();
				if (currentLevelNode && currentLevelNode.levelIndex > 25)
				{
					currentWorld = (RectTransform) currentLevelNode.transform;
				}
			}

			return (Vector2) scrollRect.transform.InverseTransformPoint(scrollContent.transform.position) -
			       (Vector2) scrollRect.transform.InverseTransformPoint(currentWorld.transform.position) +
			       SNAP_POSITION_OFFSET;
		}

		private void OnHidden()
		{
			ResetSelectedWorldToLoadedWorld();
			scrollView.gameObject.SetActive(false);
		}

		private void ResetSelectedWorldToLoadedWorld()
		{
			// Folds the browsed world and unfolds the loaded one again, both without animation,
			// then hides every locked-state message.
			if (_selectedWorldIndex != _loadedWorldIndex)
			{
				_worldViews[_selectedWorldIndex].ToggleFold(false, true);
				_worldViews[_loadedWorldIndex].ToggleFold(false, true);
			}

			foreach (var metaMapWorldView in _worldViews)
			{
				metaMapWorldView.SetLockedStateDisplayed(false);
			}

			_selectedWorldIndex = _loadedWorldIndex;
		}

		public void StartLevel(int worldIndex, int levelIndex)
		{
			onLevelSelected(worldIndex, levelIndex);
		}

		public void SelectWorld(int worldIndex)
		{
			MetaMapWorldView currentWorld = _worldViews[worldIndex];
			MetaMapWorldView selectedWorld = _worldViews[_selectedWorldIndex];
			// First tap on another world: date-locked or coming-soon worlds only toggle their
			// locked message; others fold the previous selection and unfold this one, offering
			// go-to only when it is not the loaded world.
			if (worldIndex != _selectedWorldIndex)
			{
				if (currentWorld.IsLockedByDate() || currentWorld.IsComingSoon())
				{
					currentWorld.ToggleLockedStateDisplayed();
				}
				else
				{
					selectedWorld.ToggleFold();

					currentWorld.ToggleFold(true, _loadedWorldIndex != worldIndex);
					_selectedWorldIndex = worldIndex;
				}

				onWorldUnfold();
			}
			else if (_selectedWorldIndex != _loadedWorldIndex)
			{
				if (!(currentWorld.IsLocked() || currentWorld.IsLockedByDate() || currentWorld.IsComingSoon()))
				{
					onWorldSelected(_selectedWorldIndex);
				}
			}

			// Closes the locked message on every other world, so at most the tapped world shows
			// one.
			for (int i = 0; i < _worldViews.Count; i++)
			{
				if (i == worldIndex)
					continue;
				_worldViews[i].SetLockedStateDisplayed(false);
			}
		}

		protected override void OnDestroy()
		{
			worldPrefab = null;
			base.OnDestroy();
		}
	}

	/// <summary>
	/// The mediator sets the data properties first and then calls Refresh, which reads them.
	/// </summary>
	public interface IMetaMapView : IMediatableView
	{
		event Action<int> onWorldSelected;
		event Action<int, int> onLevelSelected;
		event Action onWorldUnfold;
		event Action onEnable;

		List<MetaMapMediator.WorldInfo> worldInfos { set; }
		string buttonText { set; }
		string buttonLockedText { set; }
		string comingSoonText { set; }
		string masteredText { set; }

		List<List<FriendProgressData>> friendsData { set; }

		void Refresh();
		void StartLevel(int worldIndex, int levelIndex);
	}
}
