/*
 * Loads a world map scene additively, connects its touch controller and level nodes container to
 * this view, runs the entry flight chosen by flightAnimation, and fades the cover away. Init
 * starts a load only when no map is set up and none is loading. After the scene loads,
 * SetupWorldmap finds the "<worldId>_root" object, copies this view's properties into the
 * controller and container, and subscribes to their events. The controller's setup-complete
 * callback starts the autopilot and the fade. Later scene events (level clicked, ship arrived,
 * world edge reached, credits) lock input and are forwarded through this view's events. OnDisable
 * unsubscribes, clears references and unloads the loaded or still-loading scene.
 */
namespace Alsanor.Futurama
{
	using UnityEngine;
	using UnityEngine.UI;
	using UnityEngine.SceneManagement;
	using System;
	using System.Linq;
	using System.Collections;
	using System.Collections.Generic;
	using Alsanor.Utils;

	public class WorldMapView : WireableView, IWorldMapView
	{
		/// <summary>
		/// Also the default for flightAnimationDelay, set in Awake, and the fixed wait before a
		/// Full flight.
		/// </summary>
		private const float DELAY_FLIGHT_AFTER_LOAD = 1.5f;
		private const float DELAY_STARS_POP_UP = 1.5f;
		private const float DELAY_UNLOCK_NODE = 2f;
		/// <summary>
		/// The Credits flight targets highestPlayableLevel plus this value, so it ends one level
		/// past the highest playable one.
		/// </summary>
		private const int MAX_FLY_THROUGH_LEVELS = 1;

		private const float FADE_IN_DURATION_DEFAULT = 0.2f;
		private const float FADE_IN_DURATION_INTRO = 2f;

		/// <summary>
		/// The fade-in starts at 70% opaque black and ends fully transparent.
		/// </summary>
		private readonly Color FADE_IN_START_COLOR = new Color(0, 0, 0, 0.7f);
		private readonly Color FADE_IN_END_COLOR = new Color(0, 0, 0, 0);

		public Image worldMapCover;

		public enum FlightAnimation
		{
			None,
			Full,
			Single,
			Intro,
			End,
			Credits
		}

		/// <summary>
		/// Each event starts with an empty delegate, so raising it with no subscribers does not
		/// throw.
		/// </summary>
		public event Action<int> onLevelClicked = delegate {};
		public event Action<int> onShipReachedTarget = delegate {};
		public event Action onWorldMapLoadComplete = delegate {};
		public event Action onNextWorldReached = delegate {};
		public event Action onPreviousWorldReached = delegate {};
		public event Action onPrepareCredits = delegate {};

		public string worldContentPath { get; set; }
		public FlightAnimation flightAnimation { get; set; }
		public int startLevel { get; set; }
		public int highestPlayableLevel { get; set; }
		public bool levelJustGotWon { get; set; }
		public bool nextWorldIsUnlocked { get; set; }
		public bool isLastWorld { get; set; }
		/// <summary>
		/// Write-only switch for both dragging and node clicking; before setup the helper calls do
		/// nothing because both references are null.
		/// </summary>
		public bool inputEnabled {
			set {
				if (value) {
					EnableDragInput();
					EnableNodeClicking();
				} else {
					DisableDragInput();
					DisableNodeClicking();
				}
			}
		}
		public bool showSpaceship { get; set; }
		public LevelNodeVO[] levelNodeVOs { get; set; }
		public List<FriendProgressData> friendsData { get; set; }

		/// <summary>
		/// Wait used before the cover fade-in and before the Single, Intro and Credits flights.
		/// </summary>
		public float flightAnimationDelay { private get; set; }

		private GameObject _worldMapRoot;
		private int _worldIndex;
		private string _worldId;
		private ShipId _shipSkin;
		private WorldMapTouchController _touchController;
		private LevelNodesContainer _nodesContainer;
		private WorldMapSpyDroneController _spyDrone;

		public bool isAnimatingUnlock { get; set; }

		/// <summary>
		/// Guards against a second Init while a scene is loading; cleared in OnSetupComplete and
		/// OnDisable.
		/// </summary>
		private bool _loading = false;
		/// <summary>
		/// Kept so OnDisable can unload a scene whose load has not finished yet.
		/// </summary>
		private string _loadingWorldId;

		private void Awake()
		{
			this.showSpaceship = true;
			this.flightAnimationDelay = DELAY_FLIGHT_AFTER_LOAD;
		}

		public void Init(string worldId, int worldIndex, ShipId shipSkin)
		{
        	// Improve Gfx Graphics Performance on Mobile
        	Application.targetFrameRate = 30;

			// Only init worldmap if not present
			if (_touchController == null) {
				// A repeated Init during a load returns without touching the world index or ship
				// skin.
				if(_loading)
					return;
				
				_loading = true;
				// The object is activated first because Unity cannot start a coroutine on an
				// inactive GameObject.
				this.gameObject.SetActive(true);
				StartCoroutine(LoadWorldmapScene(worldId));
				// Assigned after StartCoroutine, but the coroutine reads them only in
				// SetupWorldmap, after the async load has yielded, so they are already set.
				_worldIndex = worldIndex;
				_shipSkin = shipSkin;
			}
		}

		// update worldmap values
		public override void Refresh()
		{
			// Before setup both references are null, so Refresh does nothing until the scene is
			// wired.
			if (_touchController) {
				_touchController.maxLevelIndex = GetMaxLevelIndex();
				_touchController.nextWorldIsUnlocked = nextWorldIsUnlocked;
			}

			if (_nodesContainer) {
				_nodesContainer.SetLevelData(levelNodeVOs);
			}
		}

		private IEnumerator LoadWorldmapScene(string worldId)
		{
			// Keeps the map fully covered while the scene loads.
			SetCoverTransparency(1f);

			LogOtherScenesStillLoaded(worldId);

			_loadingWorldId = worldId;
			// Additive mode keeps the scenes that are already open loaded.
			var async = SceneManager.LoadSceneAsync(worldId, LoadSceneMode.Additive);
			yield return async;

			// calculate worldmap id
			string worldRootObjectName = worldId + "_root";

			// and get worldmap root object after load
			_worldMapRoot = GameObject.Find(worldRootObjectName);

			// If the root is missing, nothing is wired and _loading stays true, so later Init
			// calls return early. OnDisable then sees _loading with no root and unloads the scene
			// by _loadingWorldId.
			if (_worldMapRoot != null) {
				// all fine, setup worldmap
				SetupWorldmap();
				// Set only on success; once set up, OnDisable unloads the scene by this name.
				_worldId = worldId;

			} else {
				Log.Error("WorldMapView: Worldmap root object not found >" + worldRootObjectName + "<", string.Empty);
			}
		}
		/// <summary>
		/// Runs before the new load starts, so any open scene whose name contains "world"
		/// (case-sensitive) gets logged.
		/// </summary>
		private void LogOtherScenesStillLoaded(string worldId)
		{
			int sceneCount = SceneManager.sceneCount;
			for (int i = 0; i < sceneCount; i++) {
				Scene scene = SceneManager.GetSceneAt(i);
				if (scene.name.Contains("world")) {
					Log.ErrorFormat("Worldmap: try loading scene {0} while {1} not unloaded !", worldId, scene.name);
				}
			}
		}

		private void SetupWorldmap()
		{
			// get touch controller
			_touchController = _worldMapRoot.GetComponent<WorldMapTouchController>();
			// GetMaxLevelIndex can read _touchController.positionForLevel, so it must run after
			// the controller is fetched.
			_touchController.maxLevelIndex = GetMaxLevelIndex();
			_touchController.nextWorldIsUnlocked = nextWorldIsUnlocked;
			_touchController.isLastWorld = isLastWorld;
			_touchController.onSetupComplete += OnSetupComplete;
			_touchController.onShipReachedTarget += OnShipReachedTarget;

			// get nodes container
			_nodesContainer = _worldMapRoot.GetComponent<LevelNodesContainer>();
			_nodesContainer.onLevelClicked += OnLevelClicked;
			_nodesContainer.friendData = this.friendsData;
			_nodesContainer.currentWorldIndex = _worldIndex;
			_nodesContainer.SetLevelData(levelNodeVOs);
			_nodesContainer.highestLevelIndex = highestPlayableLevel;

			// When a content loader exists, WorldMapSetup.Init runs in its completion callback;
			// otherwise it runs immediately with the ship skin's name.
			var loader = (WorldMapContentLoader) FindObjectOfType(typeof(WorldMapContentLoader));
			if (loader != null) {
				loader.LoadContent(
					worldContentPath, 
					() => { _worldMapRoot.GetComponent<WorldMapSetup>().Init(_shipSkin.ToString ()); },
					null
				);
			} else {
				_worldMapRoot.GetComponent<WorldMapSetup>().Init(_shipSkin.ToString());
			}
		}

		/// <summary>
		/// If the next world is unlocked, returns the controller's position count (20 positions
		/// give 20); otherwise returns highestPlayableLevel (for example 7).
		/// </summary>
		private int GetMaxLevelIndex()
		{
			if (nextWorldIsUnlocked) {
				return _touchController.positionForLevel.Length;
			}
			return highestPlayableLevel;
		}

		/// <summary>
		/// A positive alpha enables the cover, but zero does not disable it. The value is clamped
		/// to 0..1, so 1.4 becomes 1.
		/// </summary>
		private void SetCoverTransparency(float alpha)
		{
			if (alpha > 0)	{
				worldMapCover.enabled = true;
			}
			alpha = Mathf.Clamp01(alpha);
			worldMapCover.color = new Color(0f, 0f, 0f, alpha);
		}

		/// <summary>
		/// Unsubscribes first, so a repeated setup notification cannot start the autopilot and fade
		/// a second time.
		/// </summary>
		private void OnSetupComplete()
		{
			_touchController.onSetupComplete -= OnSetupComplete;

			DisableDragInput();
			EnableNodeClicking();
			StartCoroutine(InitAutopilot());
			_loading = false;

			// Listeners run after _loading is cleared, so an Init call from them is not blocked by
			// the load guard.
			this.onWorldMapLoadComplete();

			StartCoroutine(FadeCoverIn());
		}

		/// <summary>
		/// Waits flightAnimationDelay, then fades the alpha from 0.7 to 0. With the default 0.2 s,
		/// alpha is 0.35 at 0.1 s. Color.Lerp clamps any overshoot on the last frame, and the cover
		/// is disabled at the end.
		/// </summary>
		private IEnumerator FadeCoverIn()
		{
			worldMapCover.color = FADE_IN_START_COLOR;
			worldMapCover.enabled = true;

			yield return new WaitForSeconds(flightAnimationDelay);

			float time = 0f;
			float duration = flightAnimation != FlightAnimation.Intro ? FADE_IN_DURATION_DEFAULT : FADE_IN_DURATION_INTRO;
			var delay = new WaitForEndOfFrame();

			while (time < duration) {
				time += Time.deltaTime;
				worldMapCover.enabled = true;
				worldMapCover.color = Color.Lerp(FADE_IN_START_COLOR, FADE_IN_END_COLOR, time / duration);
				yield return delay;
			}

			worldMapCover.enabled = false;
		}

		/// <summary>
		/// Each world-edge handler removes itself, locks input, and only then forwards the event,
		/// so it fires once per subscription.
		/// </summary>
		private void OnNextWorldReached()
		{
			DisableDragInput();
			DisableNodeClicking();
			_touchController.nextWorldReached -= OnNextWorldReached;
			this.onNextWorldReached();
		}

		private void OnPreviousWorldReached()
		{
			DisableDragInput();
			DisableNodeClicking();
			_touchController.previousWorldReached -= OnPreviousWorldReached;
			this.onPreviousWorldReached();
		}

		private void OnPreparingCredits()
		{
			DisableDragInput();
			DisableNodeClicking();
			_touchController.onPrepareCredits -= OnPreparingCredits;
			this.onPrepareCredits();
		}

		private IEnumerator InitAutopilot()
		{
			// True only in the first world with level 1 as the only playable level, starting at 1,
			// just after a win; node 0 is hidden in that case.
			bool isFirstSession = _worldIndex == 0 && highestPlayableLevel == 1 && startLevel == 1 && levelJustGotWon;
			if (isFirstSession) {
				_nodesContainer.HideNode(0);
			}
			Log.InfoFormat("Init Autopilot -- Level: {0}, Flightpath: {1}", startLevel, flightAnimation);
			switch (flightAnimation) {

				// flight straight to target level
				case FlightAnimation.Full:
					DisableDragInput();
					// Places the ship one level before the target and flies it there; startLevel 0
					// gives -1, and Math.Max keeps lower values at -1.
					_touchController.SetShipToLevelPosition(Math.Max(-1, startLevel - 1));
					yield return new WaitForSeconds(DELAY_FLIGHT_AFTER_LOAD);
					_touchController.AnimateShipToTargetLevel(startLevel);
					// level will be started when ship reached target
					break;

				// fly through one level, stop at target level
				case FlightAnimation.Single:
					DisableDragInput();
					// Unlike Full, this value is not clamped, so startLevel 0 also yields -1.
					_touchController.SetShipToLevelPosition(startLevel - 1);
					yield return new WaitForSeconds(flightAnimationDelay);
					// The stars play before the flight, which starts DELAY_STARS_POP_UP seconds
					// later.
					_nodesContainer.ShowStarsAnimation();
					yield return new WaitForSeconds(DELAY_STARS_POP_UP);
					_touchController.AnimateShipToTargetLevel(startLevel, Equations.BackEaseInOutLight);
					// level will be started when ship reached target
					break;

				// show level, unlock input
				case FlightAnimation.None:
					// No flight: the ship is placed directly on startLevel and dragging is allowed
					// right away.
					_touchController.SetShipToLevelPosition(startLevel);
					EnableDragInput();
					break;

				// show worldmap start animation
				case FlightAnimation.Intro:
					DisableDragInput();
					_touchController.SetShipToLevelPosition(-1);
					yield return new WaitForSeconds(flightAnimationDelay);
					// Caps the target at 1 (startLevel 5 becomes 1, 0 stays 0) and writes it back
					// to the property, which OnShipReachedTarget later uses for the unlock
					// animation.
					startLevel = Math.Min(1, startLevel);
					if (isFirstSession) {
						// The first session flies 1.5 times faster with linear easing.
						_touchController.temporarySpeedMultiplier = 1.5f;
						_touchController.AnimateShipToTargetLevel(startLevel, Equations.Linear);
					} else {
						_touchController.AnimateShipToTargetLevel(startLevel);
					}
					break;

				// show worldmap end animation
				case FlightAnimation.End:
					DisableDragInput();
					// Jumps straight to the end position with no delay, then flies to the last
					// level index (20 positions give target 19).
					_touchController.position = _touchController.endPosition;
					_touchController.AnimateShipToTargetLevel(_touchController.positionForLevel.Length - 1);
					break;

				// show credits animation
				case FlightAnimation.Credits:
					DisableDragInput();
					_touchController.SetShipToLevelPosition(highestPlayableLevel);
					yield return new WaitForSeconds(flightAnimationDelay);
					// With highestPlayableLevel 12, the ship starts at 12 and flies to 13.
					_touchController.AnimateShipToTargetLevel(highestPlayableLevel + MAX_FLY_THROUGH_LEVELS, Equations.BackEaseInOutLight);
					break;
			}

			// Runs by method name one second after the switch, which is after all of its waits.
			// World-edge events raised before then reach no handler here, and renaming
			// AddListenersDelayed breaks this call without a compile error.
			this.Invoke("AddListenersDelayed", 1f);
		}

		private void AddListenersDelayed()
		{
			_touchController.nextWorldReached += OnNextWorldReached;
			_touchController.previousWorldReached += OnPreviousWorldReached;
			_touchController.onPrepareCredits += OnPreparingCredits;
		}

		/// <summary>
		/// These four helpers do nothing while their reference is null, that is, before setup and
		/// after OnDisable.
		/// </summary>
		private void DisableDragInput()
		{
			if (_touchController != null) {
				_touchController.draggingLocked = true;
			}
		}

		private void DisableNodeClicking()
		{
			if (_nodesContainer != null) {
				_nodesContainer.acceptInput = false;
			}
		}

		private void EnableDragInput()
		{
			if (_touchController != null) {
				_touchController.draggingLocked = false;
			}
		}

		private void EnableNodeClicking()
		{
			if (_nodesContainer != null) {
				_nodesContainer.acceptInput = true;
			}
		}

		/// <summary>
		/// Also removes the cover-transparency handler that OnShipReachedTarget adds.
		/// </summary>
		private void OnDisable()
		{
			if (_touchController != null) {
				_touchController.onSetupComplete -= OnSetupComplete;
				_touchController.setCoverTransparency -= SetCoverTransparency;
				_touchController.nextWorldReached 		-= OnNextWorldReached;
				_touchController.previousWorldReached 	-= OnPreviousWorldReached;
				_touchController.onShipReachedTarget -= OnShipReachedTarget;
				_touchController = null;
			}

			if (_nodesContainer != null) {
				_nodesContainer.onLevelClicked -= OnLevelClicked;
				_nodesContainer = null;
			}

			// A load still in progress with no root unloads by _loadingWorldId. A completed setup
			// unloads by _worldId, which is set only on success.
			if (_loading && _worldMapRoot == null) {
				UnloadLoadingScene();
			} else if (_worldId != null) {
				SceneManager.UnloadScene(_worldId);
			}
			// With the references and flags reset, a later Init can load a map again.
			_loading = false;
			_worldMapRoot = null;
		}

		/// <summary>
		/// Unloads at once if the scene has finished loading; otherwise it waits for that scene's
		/// sceneLoaded event and unloads it then.
		/// </summary>
		private void UnloadLoadingScene()
		{
			string sceneId = _loadingWorldId;
			if (SceneManager.GetSceneByName(sceneId).isLoaded) {
				SceneManager.UnloadScene(sceneId);
				return;
			}
			// Declared as null first so the lambda can refer to itself and remove itself after one
			// match.
			UnityEngine.Events.UnityAction<Scene, LoadSceneMode> onLoaded = null;
			onLoaded = (scene, mode) => {
				if (scene.name == sceneId) {
					SceneManager.sceneLoaded -= onLoaded;
					SceneManager.UnloadScene(sceneId);
				}
			};
			SceneManager.sceneLoaded += onLoaded;
		}

		/// <summary>
		/// Both inputs are locked before forwarding, so no further drag or click arrives while
		/// listeners handle the level choice.
		/// </summary>
		private void OnLevelClicked(int index)
		{
			DisableDragInput();
			DisableNodeClicking();
			this.onLevelClicked(index);
		}

		/// <summary>
		/// With isAnimatingUnlock, the startLevel node plays its unlock animation and arrival is
		/// reported after 2 s; otherwise after zero seconds. From here on, the controller can drive
		/// the cover through SetCoverTransparency.
		/// </summary>
		private void OnShipReachedTarget(int levelIndex)
		{
			float currentDelay = 0;
			if (isAnimatingUnlock) {
				// unlock touched node
				_nodesContainer.UnlockNodeAnimation(startLevel);
				currentDelay = Math.Max(currentDelay, DELAY_UNLOCK_NODE);
			}
			_touchController.setCoverTransparency += SetCoverTransparency;
			StartCoroutine(ShipReachedTargetDelayed(currentDelay, levelIndex));
		}

		private IEnumerator ShipReachedTargetDelayed(float delay, int levelIndex)
		{
			yield return new WaitForSeconds(delay);

			// Only dragging is re-enabled here; node clicking keeps its current state.
			EnableDragInput();
			this.onShipReachedTarget(levelIndex);
		}

		public void SetOrientation(ScreenOrientation orientation)
		{
			// Does nothing if no WorldMapCamera exists in the loaded scenes.
			WorldMapCamera weCam = UnityEngine.Object.FindObjectOfType(typeof(WorldMapCamera)) as WorldMapCamera;
			if(weCam != null)
			{
				weCam.SetOrientation(orientation);
			}
		}
	}
}
