/*
 * Plays a comic loaded through the asset service and turns taps and leftward swipes into step
 * requests. StartComic loads the comic object. On success, OnComicGameObjectLoaded attaches a
 * Spine animation controller when the object has a SkeletonAnimation, resets it, subscribes to its
 * finish and out-animation events, builds one navigation item per step and raises onComicLoaded.
 * Update refreshes the tap indicator and the navigation progress each frame from the controller's
 * state. Input handlers raise onNextStep instead of advancing, and StartNextStep is what moves the
 * controller on. Finishing, skipping or the out animation tear down navigation, and Cleanup
 * destroys the controller.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

namespace Alsanor.Futurama
{
    public class ComicView : WireableView, IDragHandler, IEventSystemHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler, IComicView
    {
        AssetService _assetService;
        ComicBaseController _controller;
        ComicNavigationItem[] _navigationItems;
        GraphicRaycaster _graphicRaycaster;
        AssetBundle _comicBundle;
        /// <summary>
        /// Set once a drag passes MIN_DRAG_DISTANCE, so one gesture advances at most once and its
        /// pointer-up is not also read as a tap; that pointer-up clears it again.
        /// </summary>
        private bool _hasSwiped = false;
        /// <summary>
        /// Set when the comic finishes or is skipped and cleared when a new comic loads; while set,
        /// input is ignored and the tap indicator stays hidden.
        /// </summary>
        private bool _hasFinished = false;

        const float MIN_DRAG_DISTANCE = 50; // minimal delta x to count as a swipe

        public GameObject navigationItemPrefab;
        public GameObject navigationRoot;
        public Sprite navigationItemOn;
        public Sprite navigationItemOff;
        public ComicNavigationBackground navigationBackground;
        public GameObject tapIndicator;
        public GameObject contextMenuButton;

        /// <summary>
        /// Each backing delegate starts as an empty handler so it can be invoked without a null
        /// check even when nobody has subscribed.
        /// </summary>
        private Action<bool> _onComicFinished = _ => {
        };

        public event Action<bool> onComicFinished {
            add {
                _onComicFinished += value;
            }
            remove {
                _onComicFinished -= value;
            }
        }

        private Action<float, int> _onComicLoaded = delegate {
        };

        public event Action<float, int> onComicLoaded {
            add {
                _onComicLoaded += value;
            }
            remove {
                _onComicLoaded -= value;
            }
        }

        private Action<float, int> _onNextStep = delegate {
        };

        public event Action<float, int> onNextStep {
            add {
                _onNextStep += value;
            }
            remove {
                _onNextStep -= value;
            }
        }

        private Action _onContextMenu = delegate {
        };

        public event Action onContextMenu {
            add {
                _onContextMenu += value;
            }
            remove {
                _onContextMenu -= value;
            }
        }

        private Action _onOutAnimation = delegate {
        };

        public event Action onOutAnimation {
            add {
                _onOutAnimation += value;
            }
            remove {
                _onOutAnimation -= value;
            }
        }

        void Awake() {
            _assetService = GameObject.FindGameObjectWithTag("Services").GetComponent<AssetService>();
            _graphicRaycaster = GetComponent<GraphicRaycaster>();
            // The context menu button stays hidden until StartComic asks for it.
            contextMenuButton.SetActive(false);
        }

        void OnEnable() {
            // Re-enables raycasts that CleanupNavigation may have turned off, so input works again
            // when the view is shown.
            _graphicRaycaster.enabled = true;
        }

        void Update() {
            if (tapIndicator != null) {
                tapIndicator.SetActive(ShouldShowTapIndicator());
            }

            if (_controller != null) {
                // Navigation progress is refreshed every frame while a controller exists.
                UpdateNavigationItems();
            }
        }

        void UpdateNavigationItems() {
            // Item currentStep shows the controller's live progress, earlier items are full and
            // later ones are empty; e.g. stepIndex 3 gives currentStep 2, so items 0 and 1 get
            // 1.0, item 2 gets GetStepProgress() and items 3 onward get 0.
            int currentStep = _controller.stepIndex - 1;
            for (int i = 0; i < _navigationItems.Length; i++) {
                if (i < currentStep)
                    _navigationItems[i].SetProgress(1.0f);
                else if (i > currentStep)
                    _navigationItems[i].SetProgress(0.0f);
                else
                    _navigationItems[i].SetProgress(_controller.GetStepProgress());
            }
        }

        bool ShouldShowTapIndicator() {
            // Shown only while the controller is in Idle or IdleLooping and the comic has not
            // finished.
            return (_controller != null) && (_controller.GetComicState() == ComicBaseController.ComicState.Idle || _controller.GetComicState() == ComicBaseController.ComicState.IdleLooping) && !_hasFinished;
        }

        public void StartComic(string resourcePath, bool showContextMenu) {
            contextMenuButton.SetActive(showContextMenu);
            // A failed load is logged and reported as a finish that was not skipped; the third
            // callback keeps the bundle so CleanupNavigation can unload it.
            _assetService.LoadResource(resourcePath, OnComicGameObjectLoaded, () => {
                Log.Warning("FAILED TO LOAD COMIC", resourcePath);
                _onComicFinished(false);
            }, bundle => {
                _comicBundle = bundle;
            });
        }

        public void RestartComic() {
            _controller.Reset();
        }

        void InitNavigation(int stepCount) {
            _navigationItems = new ComicNavigationItem[stepCount];
            for (int i = 0; i < stepCount; i++) {
                GameObject obj = Instantiate(navigationItemPrefab);
                obj.transform.SetParent(navigationRoot.transform, false);
                obj.transform.localScale = Vector3.one;
                _navigationItems[i] = obj.GetComponent<ComicNavigationItem>();
            }

            // Forces a canvas update so the new items' layout is current before they are handed to
            // navigationBackground.Setup.
            Canvas.ForceUpdateCanvases();

            _graphicRaycaster.enabled = true;
            navigationBackground.gameObject.SetActive(true);
            navigationBackground.Setup(_navigationItems);
        }

        public void Cleanup() {
            if (_controller != null) {
                // Unsubscribes before destroying the controller's object; clearing the field
                // afterwards stops Update and the input handlers from using it.
                _controller.onFinished -= OnComicFinished;
                _controller.onOutAnimation -= OnOutAnimation;
                Destroy(_controller.gameObject);
                _controller = null;
            }
        }

        public void CleanupNavigation(bool disableInteraction = true) {
            if (disableInteraction) {
                // Disabling the raycaster stops UI raycasts on this canvas, so pointer and drag
                // events no longer reach this view until OnEnable, InitNavigation or a new load
                // enables it again.
                _graphicRaycaster.enabled = false;
            }

            // find all objects with a comic nav item component attached and destroy them
            ComicNavigationItem[] navigationItems = navigationRoot.GetComponentsInChildren<ComicNavigationItem>();
            foreach (ComicNavigationItem item in navigationItems) {
                Destroy(item.gameObject);
            }
            // Replaced by an empty array rather than null so UpdateNavigationItems can still loop
            // over it.
            _navigationItems = new ComicNavigationItem[0];

            if (_comicBundle != null) {
                // Unload(false) frees the bundle but leaves assets already loaded from it, such as
                // the instantiated comic, in place.
                _comicBundle.Unload(false);
            }

            navigationBackground.gameObject.SetActive(false);
            contextMenuButton.SetActive(false);

        }

        public void OnComicGameObjectLoaded(GameObject comic) {
            comic.transform.localPosition = new Vector3(0, 0, 0);

            // determine animation controller based on comic type
            if (comic.GetComponent<SkeletonAnimation>()) {
                _controller = comic.AddComponent<ComicSpineAnimationController>();
            }

            _controller.Reset();
            // These subscriptions are removed again in Cleanup.
            _controller.onFinished += OnComicFinished;
            _controller.onOutAnimation += OnOutAnimation;

            // init navigation
            InitNavigation(_controller.stepCount);

            _graphicRaycaster.enabled = true;
            // Clearing the finished flag re-enables input handling and the tap indicator for the
            // new comic.
            _hasFinished = false;
            _onComicLoaded(_controller.duration, _controller.stepCount);
        }

        public void OnSkip() {
            // Skipping takes the same path as a natural finish and differs only in the flag passed
            // to listeners.
            OnComicFinished(true);
        }

        public void OnComicFinished() {
            OnComicFinished(false);
        }

        void OnOutAnimation() {
            // The out animation tears down navigation and disables input but does not raise
            // onComicFinished.
            CleanupNavigation();
        }

        public void OnComicFinished(bool skipped) {
            _hasFinished = true;
            CleanupNavigation();
            _onComicFinished(skipped);
        }

        public void OnContextMenu() {
            _onContextMenu();
        }

        public void OnDrag(PointerEventData eventData) {
            if (!_hasSwiped && _controller != null && !_hasFinished) {
                Vector2 pos = eventData.position;
                float deltaX = pos.x - eventData.pressPosition.x;
                float distance = Mathf.Abs(deltaX);
                // Only horizontal travel from the press position counts; e.g. pressing at x 400
                // and dragging to x 340 gives deltaX -60, past the threshold of 50, so a step is
                // requested, while dragging to x 460 latches the swipe without advancing.
                if (distance > MIN_DRAG_DISTANCE) {
                    _hasSwiped = true;

                    // only allow next step
                    if (deltaX < 0) {
                        NextStep();
                    }
                }
            }
        }

        /// <summary>
        /// The back button behaves like the context menu button and raises onContextMenu.
        /// </summary>
        public void OnBackbuttonPressed() {
            OnContextMenu();
        }

        public void OnEndDrag(PointerEventData eventData) { }

        public void OnPointerUp(PointerEventData eventData) {
            // A release with no swipe counts as a tap and requests the next step; after a swipe,
            // the release only clears the flag for the next gesture.
            if (!_hasSwiped && _controller != null && !_hasFinished) {
                NextStep();
            } else {
                _hasSwiped = false;
            }
        }

        /// <summary>
        /// Unity delivers OnPointerUp only to handlers that also implement IPointerDownHandler, so
        /// this empty method is what lets the tap handling above run.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData) { }

        void OnDestroy() {
            navigationItemPrefab = null;
        }

        void NextStep() {
            // Raises onNextStep with the current step's progress and index; the controller is not
            // advanced here but through StartNextStep.
            float deltaX = _controller.GetStepProgress();
            if (_controller != null)
                _onNextStep(deltaX, _controller.stepIndex);
        }

        public void StartNextStep() {
            // Advances the controller, so a comic must already be loaded.
            _controller.StartNextStep();
        }
    }
}
