/*
 * The Unity side of the game context, which handles the board and UI cameras, prefab pool
 * prewarming, boost banners, the board shine and delayed camera shake. GameContextMediator calls
 * PrewarmPool and CreateSubView when it registers and ShiftCamera on orientation changes. It calls
 * OnGameStarted, ShowBoostBanner and TriggerCameraShake from signals. Awake records the camera
 * values that ShiftCamera restores, and OnDestroy empties the pools that PrewarmPool filled.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using Alsanor.Core;
using Alsanor.UnityFramework;

namespace Alsanor.Futurama
{
    public class GameContextView : ContextView, IGameContextView
    {
        /// <summary>
        /// Added to the anchor's default position, so a second shift without an unshift in between
        /// leaves the camera where it is.
        /// </summary>
        private readonly Vector2 landscapeOffset = new Vector2(-300f,20f);
        private readonly float cameraSizeLandscape = 720f;
        /// <summary>
        /// defaultPosition and defaultCameraSize are read in Awake, before anything has shifted the
        /// camera, and are the values the unshifted branch of ShiftCamera returns to.
        /// </summary>
        private Vector3		defaultPosition;
        private float       defaultCameraSize;
        public  Camera      boardCamera;
        public  GameObject  boardCameraAnchor;
        private Camera      _uiCamera;
        private CameraShake _cameraShake;

        public TutorialView  thisTutorialView;
        public BackgroundView gameBackgroundView;
        public GameObject boardShine;
        public GameObject boostBanner;

        public ITutorialView tutorialView { get { return thisTutorialView; } }

        public Vector2 position
        {
            set
            {
                transform.localPosition = value;
            }
        }

        public Alsanor.Strange.Mediators.IMediatableView backgroundView
        {
            get
            {
                return gameBackgroundView;
            }
        }

        public GameObject BoardShine
        {
            get { return boardShine; }
        }

        protected override void Awake()
        {
            // The scene needs an object tagged UICamera that has a Camera, because ShiftCamera
            // resizes it together with the board camera.
            _uiCamera = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();
            _cameraShake = FindObjectOfType<CameraShake>();
            defaultPosition = boardCameraAnchor.transform.localPosition;
            defaultCameraSize = boardCamera.orthographicSize;
            base.Awake();
        }

        public override Alsanor.Futurama.IFuturamaContext GetContext()
        {
            return new GameContext(this);
        }

        public void OnGameStarted()
        {
            // The shine object is optional; when it is assigned, it must carry an Animation with a
            // BoardShine clip.
            if (BoardShine != null)
            {
                BoardShine.gameObject.SetActive(true);
                BoardShine.GetComponent<Animation>().Play("BoardShine");
            }
        }

        public void ShowBoostBanner(string text, BoostType type)
        {
            // Each call instantiates a fresh copy of the banner prefab, and the text arrives
            // already localized from the mediator.
            var banner = Instantiate(boostBanner);
            banner.GetComponent<PreGameBoostBannerView>().Init(text, type);
        }

        public override void ContextStarted()
        {
        }

        /// <summary>
        /// Maps each prefab key to the number of instances to create; for example {key: 3}
        /// instantiates three copies and hands each one to the pool. Keys that have no prefab, or a
        /// scene with no Services object, are skipped.
        /// </summary>
        public void PrewarmPool(Dictionary<string, int> prewarmObjects)
        {
            var services = GameObject.FindGameObjectWithTag("Services");
            if (services != null)
            {
                var prefabService = services.GetComponent<PrefabService>();
                foreach (var keyVal in prewarmObjects)
                {
                    var toPrewarm = prefabService.GetPrefab(keyVal.Key);
                    if (toPrewarm != null)
                    {
                        for (int i = 0; i<keyVal.Value; i++)
                        {
                            prefabService.ReturnToPool(keyVal.Key, Instantiate(toPrewarm));
                        }
                    }
                }
            }
        }

        public IUIRootView GetUIRootView(UIScreenTypeId type)
        {
            IUIRootView returnView = null;
            var views = GetUIRootViews();
            foreach (var view in views)
            {
                if (view.rootType == type)
                {
                    returnView = view;
                    break;
                }
            }
            return returnView;
        }

		/// <summary>
		/// GameContextMediator passes true only for landscape orientations outside the first level
		/// of the first world. True moves the anchor by landscapeOffset, so a default of (0, 0)
		/// becomes (-300, 20), and it sets both cameras to size 720. False puts back the values
		/// read in Awake.
		/// </summary>
		public void ShiftCamera(bool shiftCamera)
		{
			if(shiftCamera)
			{
				Vector3 newPosition = defaultPosition;
				newPosition.x += landscapeOffset.x;
				newPosition.y += landscapeOffset.y;

				boardCameraAnchor.transform.localPosition = newPosition;
				boardCamera.orthographicSize = cameraSizeLandscape;
				_uiCamera.orthographicSize = cameraSizeLandscape;
			}
			else
			{
				boardCameraAnchor.transform.localPosition = defaultPosition;
				boardCamera.orthographicSize = defaultCameraSize;
				_uiCamera.orthographicSize = defaultCameraSize;
			}
		}

        public void TriggerCameraShake(float delay, float duration)
        {
            // The delay runs in a coroutine on this object, so the shake does not start if the
            // object is disabled or destroyed first.
            StartCoroutine(DelayedCameraShakeRoutine(delay, duration));
        }

        IEnumerator DelayedCameraShakeRoutine(float delay, float duration)
        {
            yield return new WaitForSeconds(delay);
            _cameraShake.StartShake(duration);
        }

        protected override void OnDestroy()
        {
            // Clears the pools and the prefab cache, including the instances that PrewarmPool put
            // there.
            var services = GameObject.FindGameObjectWithTag("Services");
            if (services != null)
            {
                var prefabService = services.GetComponent<PrefabService>();
                prefabService.ClearAllPools();
                prefabService.ClearPrefabCache();
            }
            boostBanner = null;
        }
    }
}
