/*
 * Drives a sliding sidebar whose tab contents are instantiated lazily from prefab names and kept
 * inactive until shown. Buttons and the close area only raise onSwitchTab; the mediator decides
 * and calls back SwitchTabTo. SwitchTabTo updates _currentTabIndex and plays a DOTween sequence
 * that fades content, swaps the active view, slides the panel by the content width and fades the
 * overlay, then highlights the matching button. On completion the close area is hidden if the
 * panel closed, and onSwitchTabFinished is raised.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Strange.Mediators;
using Debug = UnityEngine.Debug;

namespace Alsanor.Solvovio
{
    public class SidebarView : WireableView, ISidebarView
    {
        public event Action<int> onSwitchTab = delegate { };
        public event Action onSwitchTabFinished = delegate { };

        public RectTransform panel;
        public string[] contentPrefabs;
        public GameObject[] contentViews;
        public GameObject contentContainer;
        public SidebarTabButtonView[] tabButtons;
        public Transform rivetsTransform;
        public Transform borderTransform;
        public GameObject closeToucharea;
        public Image darkoverlay;
        public CanvasGroup contentGroup;

        private int _currentTabIndex;
        private Sequence _tweenSequence;

        private void Awake()
        {
            _currentTabIndex = 0;
        }

        private void Start()
        {
            // CreateSubView writes into contentViews directly, so the array must already exist
            // before Start.
            CreateSubView(0);
            SwitchTab();
        }

        private void CreateSubView(int index)
        {
            IMediatableView newView = ViewUtilitites.CreateSubView(contentPrefabs[index], contentContainer);
            GameObject viewPrefab = (newView as MonoBehaviour).gameObject;
            RectTransform newViewTransform = viewPrefab.transform as RectTransform;

            newViewTransform.anchoredPosition = Vector2.zero;
            Vector2 size = newViewTransform.sizeDelta;
            // The height offset is zeroed and the width kept, because that width later sets how
            // far the panel slides.
            size.y = 0;
            newViewTransform.sizeDelta = size;

            viewPrefab.SetActive(false);
            contentViews[index] = viewPrefab;
        }


        public void Close()
        {
            onSwitchTab(-1);
        }

        public void OnSwitchTab(int tabIndex)
        {
            onSwitchTab(tabIndex);
        }

        public void SwitchTabTo(int tabIndex, Action onStartSwitch)
        {
            // Requests made while a sequence is playing are dropped without calling onStartSwitch,
            // so no transition is registered for them.
            if (_tweenSequence != null && _tweenSequence.IsPlaying()) {
                return;
            }

            GameObject content = null;
            float contentWidth = 0;
            int previousTabIndex = _currentTabIndex;

            // A new index becomes current, while the current index again closes. Example: current
            // 1, request 1 gives -1, and request -1 while closed stays -1. The close area turns on
            // for any change, including to -1, and is hidden at the end of the close animation.
            if (tabIndex != _currentTabIndex) {
                _currentTabIndex = tabIndex;
                closeToucharea.SetActive(true);
            }
            else {
                _currentTabIndex = -1;
            }

            if (_currentTabIndex > -1) {
                // Create tab view
                if (contentViews == null) {
                    contentViews = new GameObject[contentPrefabs.Length];
                }

                if (contentViews[_currentTabIndex] == null) {
                    CreateSubView(_currentTabIndex);
                }

                content = contentViews[_currentTabIndex];
                contentWidth = content.GetComponent<RectTransform>().sizeDelta.x;
            }

            // Example: content 300 wide slides the panel to x = -300, and closing passes 0 and
            // slides it back.
            AnimateTabSwitch(contentWidth, previousTabIndex);

            if (onStartSwitch != null) {
                onStartSwitch();
            }

            UpdateSelection();
        }

        private void AnimateTabSwitch(float width, int previousTabIndex)
        {
            _tweenSequence = DOTween.Sequence();

            // Content fades out only between two open tabs, so SwitchTab swaps views while they
            // are invisible.
            if (previousTabIndex >= 0 && _currentTabIndex >= 0) {
                _tweenSequence.Append(contentGroup.DOFade(0.0f, 0.25f));
            }

            _tweenSequence.AppendCallback(SwitchTab);
            _tweenSequence.Append(panel.DOAnchorPos(new Vector2(-width, 0.0f), 0.25f));

            if (previousTabIndex >= 0) {
                _tweenSequence.Append(contentGroup.DOFade(1.0f, 0.25f));
            }

            // The overlay fade runs from time 0 alongside the appended steps, reaching 0.8 while a
            // tab is open.
            _tweenSequence.Insert(0.0f, darkoverlay.DOFade(_currentTabIndex < 0 ? 0.0f : 0.8f, 0.5f));
            _tweenSequence.OnComplete(OnTweenFinished);
            _tweenSequence.Play();
        }

        private void OnTweenFinished()
        {
            if (_currentTabIndex < 0) {
                // Tab was closed. Hide the close touch area.
                closeToucharea.SetActive(false);
            }

            onSwitchTabFinished();
        }

        private void SwitchTab()
        {
            // Tabs never opened hold null, and with index -1 every created view is hidden.
            for (int i = 0; i < contentViews.Length; i++) {
                GameObject view = contentViews[i];

                if (view != null) {
                    contentViews[i].SetActive(i == _currentTabIndex);
                }
            }
        }

        private void UpdateSelection()
        {
            // The border and then the rivets are moved last so they draw above the tab buttons.
            borderTransform.SetAsLastSibling();
            for (int i = 0; i < tabButtons.Length; i++) {
                SidebarTabButtonView tab = tabButtons[i];
                tab.SetSelected(i == _currentTabIndex);
            }
            rivetsTransform.SetAsLastSibling();
        }

		public void TriggerAnimation(string animationTrigger, float startDelay = 0, Action callback = null)
		{
			// Coroutines can't start on an inactive object, so then neither the trigger nor the
			// callback runs.
			if (gameObject.activeSelf) {
				StartCoroutine(TriggerAnimationAndExecute(animationTrigger, startDelay, callback));
			}
		}
		

		private IEnumerator TriggerAnimationAndExecute(string animationTrigger, float startDelay = 0, Action callback = null)
		{
			Animator animator = GetComponent<Animator>();
			if (animator != null)
			{
				yield return new WaitForSeconds(startDelay);
				animator.SetTrigger(animationTrigger);
				yield return new WaitForSeconds(animator.GetCurrentAnimatorStateInfo(0).length);
			}
			if (callback != null)
			{
				callback();
			}
			yield return null;
		}

        private void OnDestroy()
        {
            StopAllCoroutines();

            if (_tweenSequence != null && _tweenSequence.IsPlaying()) {
                // Complete jumps to the end and fires OnComplete, so onSwitchTabFinished is still
                // raised.
                _tweenSequence.Complete();
            }
        }
    }
}
