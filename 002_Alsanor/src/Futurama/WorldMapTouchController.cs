/*
 * Moves a ship along a world-map path by sampling a path animation at a normalized position
 * between startPosition and endPosition. Setup waits for WorldMapSetup.done, the
 * "<world>_animation" object and the ship. It then samples once, starts SlowUpdate and fires
 * onSetupComplete. Drags add speed that Update turns into position, damped by a rubber factor past
 * maxDragPosition. On release, or on AnimateShipToTargetLevel, an eased autopilot runs from the
 * current position to the chosen level's snap position and reports arrival through
 * onShipReachedTarget. Each frame, Update also reparents the ship, fades the cover near either end
 * and triggers world switches or credits.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Runtime.CompilerServices;

using Alsanor.Utils;

namespace Alsanor.Futurama
{
	public class WorldMapTouchController : MonoBehaviour, IDragHandler, IEndDragHandler
	{
		/// <summary>
		/// When speed divided by the distance to the next node in the move direction exceeds 100,
		/// SetCurrentNodeByMoveDirection aims one node further.
		/// </summary>
		private const int OVERSHOOT_POSITION_THRESHOLD = 100;

		#region Inspector

		public WorldMapPathProperties properties;
		public string currentWorld;

		[NonSerialized]
		public Animation _animationComponent;

		public float pathLength;
		/// <summary>
		/// Normalized path positions of the level nodes. The scans here take the first entry
		/// greater than position, so they rely on ascending order.
		/// </summary>
		public float[] positionForLevel;
		public float startPosition;
		public float endPosition = 1f;
		private float _tempSpeedMultiplier = 1f;
		#endregion

		#region Activation Events

		public Action onSetupComplete = () => { };
		public Action<float> setCoverTransparency = (float a) => { };
		public Action nextWorldReached = () => { };
		public Action previousWorldReached = () => { };
		public Action onPrepareCredits = () => { };
		public event Action<int> onShipReachedTarget = (int levelIndex) => { };
		#endregion

		// data flags
		public bool draggingLocked { get; set; }
		public bool nextWorldIsUnlocked { get; set; }
		public bool isLastWorld { get; set; }

		// internal logic
		public float position { get; set; }
		/// <summary>
		/// Set in Awake to the node count. maxDragPosition uses it as an index into
		/// positionForLevel.
		/// </summary>
		public int maxLevelIndex { private get; set; }
		/// <summary>
		/// Starts at -100 rather than -1, because -1 is a valid index meaning the start. This way
		/// the first SetCurrentLevelIndex call always differs and sets the snap position.
		/// </summary>
		private int _currentLevelIndex = -100;
		private bool _isCurrentlyDragging;
		private float _rubberFactor;
		private float _speed;
		private float _currentSnapPosition;
		private float _time;
		private float _autoPilotOrigin;
		private float _duration;
		private bool _autopilotActive;
		private AnimationState _pathAnimation;

		private LevelNodesContainer levelNodes { get; set; }
		private SpaceshipView _spaceship;

		private GameObject _spaceshipAnimationContainer;
		private Transform _mainCameraTransform;
		private EquationDelegate currentEasing { get; set; }
		private bool _setupComplete = false;

		/// <summary>
		/// Example: position 0.5 on a 10 s clip at 30 fps gives frame 150.
		/// </summary>
		public float animationPosition
		{
			get { return GetFrameFromNormalisedTime(position); }
		}

		private void Awake()
		{
			_setupComplete = false;
			levelNodes = GetComponent<LevelNodesContainer>();
			maxLevelIndex = levelNodes.nodes.Count;
			Log.Assert(properties != null, "WorldMapTouchController : Map Properties are missing !");
		}

		void Start()
		{
			Application.targetFrameRate = 30;
			_isCurrentlyDragging = false;
			draggingLocked = false;
			currentEasing = Equations.CubicEaseOut;
			StartCoroutine(Setup());
		}

		/// <summary>
		/// Example with 5 nodes: maxLevelIndex 2 gives positionForLevel[2], 0 or less gives the
		/// first node, and 5 or more gives endPosition.
		/// </summary>
		private float maxDragPosition
		{
			get
			{
				var maxDragPos = positionForLevel[0];
				if (maxLevelIndex > 0)
				{
					if (maxLevelIndex < positionForLevel.Length)
					{
						maxDragPos = positionForLevel[maxLevelIndex];
					}
					else
					{
						maxDragPos = endPosition;
					}
				}

				return maxDragPos;
			}
		}

		private IEnumerator Setup()
		{
			var setup = gameObject.GetComponent<WorldMapSetup>();

			do
			{
				yield return new WaitForEndOfFrame();
			}
			while (!setup.done);


			// The animation object is looked up by name once per frame until it appears. Only then
			// can SetupPathAnimationClip index it.
			if (!_animationComponent)
			{
				do
				{
					SetupAnimationComponent();
					yield return new WaitForEndOfFrame();
				}
				while (!_animationComponent);
			}

			SetupPathAnimationClip();

			// wait for the ship so reparenting does not mess up the 
			// sampling of the positions
			do
			{
				_spaceship = FindObjectOfType<SpaceshipView>();
				yield return new WaitForEndOfFrame();
			}
			while (!_spaceship);
			// Whatever parent the ship has now is the container that LimitShipPosition reattaches
			// it to.
			_spaceshipAnimationContainer = _spaceship.transform.parent.gameObject;


			_mainCameraTransform = GameObject.FindWithTag("MainCamera").transform;
			position = startPosition;

			// hide rough placeholder nodes
			GameObject placeholderNodes = GameObject.Find(WorldMapSetup.MODEL_NODES_CONTAINER_NAME);
			if (placeholderNodes)
			{
				placeholderNodes.SetActive(false);
			}

			// initialize backgrounds
			SampleAnimationPosition();

			_setupComplete = true;
			StartCoroutine(SlowUpdate());

			// obj setup complete and can receive updates
			onSetupComplete();
		}

		public void OnDrag(PointerEventData eventData)
		{
			if (draggingLocked)
			{
				return;
			}
			
			// The drag step is the negated vertical movement as a fraction of screen height times
			// draggingSensitivity. Example: 50 px up on a 1000 px screen with sensitivity 2 gives
			// -0.1, and at 30 fps dragDir is -3, so dragging up moves the ship backward.
			_isCurrentlyDragging = true;
			// based on height of screen
			// we only care about the y axis of our finger movement
			var dragDelta = -eventData.delta.y / Screen.height * properties.draggingSensitivity;
			
			// the higher the screen, the faster the swipes will happen
			var dragDir = Math.Abs(dragDelta / Time.deltaTime) * Math.Sign(-eventData.delta.y);
			
			//apply rubberband when we are far away from the target
			var remainDragDistance = maxDragPosition - position;
			
			if (remainDragDistance < 0f)
			{
				// Past the limit, remainDragDistance is negative. A forward drag therefore lowers
				// the factor and a backward drag raises it, clamped to 0..1.
				_rubberFactor += dragDelta * (remainDragDistance * properties.rubberBandDistanceFriction);
				_rubberFactor = Mathf.Clamp01(_rubberFactor);
				
				// If the ship is too close to the map camera, we shouldn't move anymore (flickering ahead)
				var distance = (_spaceship.transform.position - _mainCameraTransform.position).sqrMagnitude;
				
				// The squared ship-to-camera distance is compared with this property. A factor of
				// 0 stops position from changing while dragging.
				if (distance < properties.minSqrtShipCameraDistance)
				{
					_rubberFactor = 0f;
				}
				
			}
			else
			{
				_rubberFactor = 1f;
			}
			
			// Speed accumulates across drag events. UpdateAnimationPosition applies it and decays
			// it each frame.
			_speed += dragDir * properties.speedMultiplier;
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			if (draggingLocked)
			{
				return;
			}

			// The autopilot heads for _currentSnapPosition, as last chosen by
			// SetCurrentNodeByMoveDirection during the drag.
			_rubberFactor = 1f;
			_isCurrentlyDragging = false;
			InitAutopilot();
		}

		/**
		 * Constrains the ship to the max allowed position
		 * to prevent running it into the red dot.
		 */
		private void LimitShipPosition()
		{
			var remainDragDistance = maxDragPosition - position;
			
			// Beyond the limit, the ship is moved under this transform and keeps its world pose,
			// so it stops following the animation container. Below the limit, it is reattached
			// with a reset local transform.
			if (remainDragDistance < 0f)            // above max position
			{ 
				if (_spaceship.transform.parent != transform)                       // still attached to animation container ?
				{
					_spaceship.transform.SetParent(transform, true);
				}
			}
			else  // below max position 
			{
				if (_spaceshipAnimationContainer && _spaceship &&               // not yet attached to animation container ? Attach it it
				   _spaceship.transform.parent != _spaceshipAnimationContainer.transform)
				{
					_spaceship.transform.SetParent(_spaceshipAnimationContainer.transform, true);
					_spaceship.transform.localPosition = Vector3.zero;
					_spaceship.transform.localRotation = Quaternion.identity;
					_spaceship.transform.localScale = Vector3.one;
				}
			}
		}

		public void SetShipToLevelPosition(int targetLevel)
		{
			SetCurrentLevelIndex(targetLevel);

            // Jumps without easing. A negative index goes to startPosition, and an index past the
            // array goes to the last node, although SetCurrentLevelIndex sets the snap position to
            // endPosition for that case.
            if (targetLevel < 0)
            {
                position = startPosition;
            }
			else
			{
                if (targetLevel >= positionForLevel.Length)
                    position = positionForLevel[positionForLevel.Length - 1];
                else
                    position = positionForLevel[targetLevel];
			}

			SampleAnimationPosition();
		}

		public void AnimateShipToTargetLevel(int targetLevel, EquationDelegate equationToUse = null)
		{
			// Passing null selects CubicEaseOut.
			currentEasing = equationToUse == null ? Equations.CubicEaseOut : equationToUse;
			SetCurrentLevelIndex(targetLevel);
			InitAutopilot();
		}

		private void PrepareCredits()
		{
			var creditsPos = positionForLevel[positionForLevel.Length - 1];
			var levelEndPos = endPosition;
			// Example: last node 0.8 and endPosition 1 give progress (position - 0.8) / 0.2.
			// Dragging locks and onPrepareCredits fires from position 0.84, and fires again on
			// every frame that stays there.
			var prepareProgress = Mathf.Max(0, position - creditsPos);
			var prepareRange = levelEndPos - creditsPos;
			var progress = Mathf.Max(prepareProgress / prepareRange, 0f);
			
			if (progress > 0 && progress >= 0.2f)
			{
				draggingLocked = true;
				onPrepareCredits.Invoke();
			}
		}
		
		/**
		 * Fades to black at the and and moves to next world <br/>
		 * 
		 * This check is only done if the next world is already unlocked
		 * and the last Node of the current world has been reached.
		 */
		private void FadeToBlackAndMoveToNextWorld()
		{
			var lastNodePos = positionForLevel[positionForLevel.Length - 1];
			var levelEndPos = endPosition;
			// Uses the same ratio as PrepareCredits. With the last node at 0.8 and endPosition 1,
			// position 0.9 gives opacity 0.5, and nextWorldReached fires on each frame from 0.98
			// onward.
			var fadeProgress = Mathf.Max(0, position - lastNodePos);
			var fadeRange = levelEndPos - lastNodePos;
			var fadeOpacityStep = Mathf.Max(fadeProgress / fadeRange, 0f);

			if(fadeOpacityStep > 0)
			{
				setCoverTransparency(fadeOpacityStep);

				if (fadeOpacityStep >= 0.9f)
				{
					nextWorldReached();
					return;
				}
			}
		}

		/**
		 * Fades to black at the beginning and moves to previous world <br/>
		 * 
		 * This check is only done, if the previous world is not worldmap_00
		 * and the last node of the current world is not reached.
		 */
		private void FadeToBlackAndMoveToPrevWorld()
		{
			var firstNodePos = positionForLevel[0];
			var levelStartPos = startPosition;
			// Example: start 0, first node 0.1 and position 0.05 give (-0.05) / (-0.1) = 0.5.
			// previousWorldReached fires at position 0.01 or lower unless dragging is locked.
			var fadeProgress = position - firstNodePos;
			var fadeRange = levelStartPos - firstNodePos;
			var fadeOpacityStep = fadeProgress / fadeRange;
			
			if (fadeOpacityStep > 0)
			{
				setCoverTransparency(fadeOpacityStep);

				if (fadeOpacityStep >= 0.9f && !draggingLocked)
				{
					previousWorldReached();			
				}
			}
		}

		/** normalized position of a level on the path !**/
		public float GetNormalizedNodePosition(int index)
		{
			// Negative indices map to 0 and indices past the array map to 1, regardless of
			// startPosition and endPosition.
			if (index < 0)
			{
				return 0;
			}
			if (index < positionForLevel.Length)
			{
				// positionForLevel already holds normalised positions on the path.
				return positionForLevel[index];
			}
			else
			{
				return 1.0f;
			}

		}

		#region all regular updates

		void Update()
		{
			// _currentSnapPosition stays 0 until a level index is set, and a negative snap
			// position skips all per-frame logic.
			if (_setupComplete && _currentSnapPosition >= 0)
			{
				UpdateAnimationPosition();
				LimitShipPosition();

				// don't do anything, if you're already in world_00
				if(!currentWorld.Equals("world00"))
					FadeToBlackAndMoveToPrevWorld();

				// only do these checks if last node of world is reached
				if (_currentLevelIndex > positionForLevel.Length - 2)
				{
					// Reached only when the level index is at or past the last node. The last
					// world shows credits instead of switching worlds.
					if (isLastWorld)
					{
						// show the ending credits
						PrepareCredits();
					}
					else if (nextWorldIsUnlocked)
					{ 
						// switch to next world if unlocked
						FadeToBlackAndMoveToNextWorld();
					}
				}
			}
		}

		/**
		 * updates the active level node
		 */
		private IEnumerator SlowUpdate()
		{
			// Re-highlights the closest node every half second until OnDestroy stops all
			// coroutines.
			var delay = new WaitForSeconds(0.5f);

			while(true)
			{
				UpdateActiveLevelNode();
				yield return delay;
			}
		}

		public float AnimationFrameCount()
		{
			if (_animationComponent == null || _animationComponent.clip == null)
			{
				Log.Warning("Missing Animation !");
				return 0.0f;
			}
			return _animationComponent.clip.frameRate * _animationComponent.clip.length;
		}

		/// <summary>
		/// At or beyond maxDragPosition, the target is maxLevelIndex. Otherwise the speed sign
		/// picks the next node ahead or behind, and a speed of 0.01 or less in magnitude falls back
		/// to the closest node.
		/// </summary>
		private void SetCurrentNodeByMoveDirection()
		{
			var currentNodeIndex = -1;

			if(position >= maxDragPosition)
			{
				currentNodeIndex = maxLevelIndex;
			}
			else if (_speed > 0.01f)
			{
				currentNodeIndex = positionForLevel.Length;

				for(int i = 0; i < positionForLevel.Length; i++)
				{
					if(positionForLevel[i] > position)
					{
						currentNodeIndex = i;
						// Example: nodes 0.2 and 0.4, position 0.35 and speed 6 give 6 / 0.05 =
						// 120, which is over 100. The target becomes index 2, capped at
						// maxLevelIndex.
						if ( (_speed / (positionForLevel[i] - position)) > OVERSHOOT_POSITION_THRESHOLD*1.0f)
						{
							currentNodeIndex = Mathf.Min(maxLevelIndex, i+1);
						}
						break;
					}
				}
			}
			else if (_speed < -0.01)
			{
				currentNodeIndex = positionForLevel.Length - 1;

				for(int i = 0; i < positionForLevel.Length; i++)
				{
					if(positionForLevel[i] > position)
					{
						// The target is the node before the first one ahead, and -1 means the
						// start. Both terms are negative, so the overshoot ratio is positive, and
						// an overshoot steps back one more node, no lower than -1.
						currentNodeIndex = i-1;
						float prevNodePos = currentNodeIndex < 0 ? 0 : positionForLevel[currentNodeIndex];
						if ( (_speed / (prevNodePos - position)) > OVERSHOOT_POSITION_THRESHOLD*1.0f)
						{
							currentNodeIndex = Mathf.Max(i-2, -1);
						}
						break;
					}
				}
			}
			else
			{
				currentNodeIndex = GetClosestNode();
			}

			SetCurrentLevelIndex(currentNodeIndex);
		}

		// get nearest node to current scroll vertical position
		private int GetClosestNode()
		{
			int index = -1;
			float minDelta = 100f;
			
			for(int i = 0; i < positionForLevel.Length; i++)
			{
				// Compares relative difference, not distance. Example: at position 0.3, node 0.2
				// gives 0.5 and node 0.4 gives 0.25, so 0.4 wins although both are 0.1 away. Ties
				// keep the earlier node.
				float delta = Mathf.Abs ( 1f - position / positionForLevel[i] );
				if(delta < minDelta)
				{
					minDelta = delta;
					index = i;
				}
			}
			return index;
		}

		/**
		 * checks, which is the current active node
		 * and highlightes the node accordingly
		 */
		private void UpdateActiveLevelNode()
		{
			levelNodes.SetCurrentActiveNode(GetClosestNode());
		}

		private void SetCurrentLevelIndex(int index)
		{
			// Snap position only changes when the index changes. Index -1 maps to startPosition
			// and anything past the last node maps to endPosition.
			if (index != _currentLevelIndex)
			{
				_currentLevelIndex = index;

				if (index == -1)
				{
					_currentSnapPosition = startPosition;
				}
				else if (index > positionForLevel.Length - 1)
				{
					_currentSnapPosition = endPosition;
				}
				else
				{
					_currentSnapPosition = positionForLevel[index];
				}
			}
		}

		private void InitAutopilot()
		{
			_time = 0f;
			_autopilotActive = true;
			_autoPilotOrigin = position;
			// Example: distance 0.2, pathLength 100 and both multipliers 1 give 0.2 × 100 × 0.05 =
			// 1 s, with a floor of 0.1 s. Reading temporarySpeedMultiplier resets it, so a set
			// value affects only this autopilot.
			_duration = Mathf.Abs((_currentSnapPosition - position)) * pathLength * 0.05f * temporarySpeedMultiplier * (1f/properties.speedMultiplier);
			_duration = Mathf.Max(0.1f, _duration);
		}

		private void UpdateAnimationPosition()
		{
			if (!draggingLocked && _isCurrentlyDragging)
			{
				SetCurrentNodeByMoveDirection();
				position += (1f / pathLength) * _speed * _rubberFactor;
				SampleAnimationPosition();
			}
			else
			{
				if (_duration > 0)
				{
					_time = Mathf.Clamp(_time, 0f, _duration);
					// Easing is given elapsed time, duration, a start of 0 and the full change,
					// and its result is added to the origin.
					var changeX = currentEasing(_time, _duration, 0f,  _currentSnapPosition - _autoPilotOrigin);
					position = _autoPilotOrigin + changeX;
					_time += Time.deltaTime;
					
					// _autopilotActive ensures onShipReachedTarget fires once per autopilot run.
					// Clearing _duration stops further easing until InitAutopilot runs again.
					if (_time > _duration  && _autopilotActive)
					{
						_speed = 0;
						_duration = 0f;
						_autopilotActive = false;
						onShipReachedTarget(_currentLevelIndex);
					}
					SampleAnimationPosition();
				}
			}

			// Friction: speed keeps 90 % per frame, for example 3 → 2.7 → 2.43.
			_speed *= 0.9f;                                                     // apply friction
		}

		public void SampleAnimationPosition(float animationPosition = -1)
		{
			if ( _pathAnimation == null )
			{
				SetupPathAnimationClip();
			}

			if (_pathAnimation && _animationComponent)
			{
				// -1 means use position, and the value is clamped to 0..1. Enabling the state with
				// full weight, calling Sample and disabling it again poses the objects without
				// playing the clip.
				_pathAnimation.normalizedTime = Mathf.Clamp01((animationPosition != -1) ? animationPosition : position);
				_pathAnimation.enabled = true;
				_pathAnimation.weight = 1f;
				_animationComponent.Sample();
				_pathAnimation.enabled = false;
			}
			else
			{
				Debug.LogWarning("Missing Animation Clip : " + currentWorld + "_path");
			}
		}

		public float temporarySpeedMultiplier
		{
			get 
			{
				// Reading returns the reciprocal of the stored value and resets it to 1.
				float usedMultiplier = _tempSpeedMultiplier;
				_tempSpeedMultiplier = 1f;
				return 1f / usedMultiplier;
			}
			set { _tempSpeedMultiplier = value; }
		}

		#endregion

		#region PathSetup

		private float GetFrameFromNormalisedTime(float normalisedTime)
		{
			if(_animationComponent && _animationComponent.clip)
			{
				return normalisedTime * (_animationComponent.clip.length * _animationComponent.clip.frameRate);
			}
			else
			{
				return 0f;
			}
		}

		private void SetupPathAnimationClip()
		{
			if (_animationComponent == null)
			{
				SetupAnimationComponent();
			}
			// The clip state is looked up by the name currentWorld + "_path".
			_pathAnimation = _animationComponent[currentWorld + "_path"];
		}

		private void SetupAnimationComponent()
		{
			// Auto-play is turned off and the animation stopped, so the scene is only posed by
			// explicit sampling.
			GameObject animationGameObject = GameObject.Find(currentWorld + "_animation");
			if (animationGameObject)
			{
				_animationComponent = animationGameObject.GetComponent<Animation>();
				_animationComponent.playAutomatically = false;
				_animationComponent.Stop();
			}
		}

		private void OnDestroy()
		{
			// Stops Setup and the endless SlowUpdate loop.
			StopAllCoroutines();
		}

		#endregion

	}
}
