using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Alsanor.Futurama {
	public class WorldMapNode : MonoBehaviour {
		// Node (location) button states
		public enum ButtonState { Unlocked, Unlockable, Locked };

		private const string TRIGGER_UNLOCK = "unlock";
		private const string TRIGGER_PRESS = "press";
		private const string TRIGGER_STARS = "amountOfStars";
		private const string TRIGGER_STARS_INSTANT = "setStarsInstantly";
		// Maximum of friends' avatar pictures a node can display
		private const int MAX_FRIENDS_TO_SHOW = 4;
		private const float SHOW_STARS_DELAY = 1f;
		/// <summary>
		/// node's id element in worldmap array of node's
		/// </summary>
		private int _id;

		public TextMeshPro textMesh;
		public GameObject topLeft;
		public GameObject bottomRight;
		public GameObject unlockedButton;
		public GameObject unlockableButton;
		public GameObject lockedButton;
		public GameObject nodeBase;
		public GameObject releaseDateIcon;
		/// <summary>
		/// Keyed by friend id so the same friend is never added twice to one node.
		/// </summary>
		public Dictionary<string, WorldMapNodeUserPic> friends;
		public Animator nodeAnimationController;
		public GameObject particlePrefab;
		private string _label;
		private bool _labelUpdated;
		private bool _showUnlock;
		private bool _showStarsAnimation;
		private int _amountStars;
		public GameObject friendsContainer;
		public GameObject userPicPrefab;
		public GameObject collectiblesContainer;
		/// <summary>
		/// Static and shared by all nodes, so only one node shows the active particles at a time.
		/// </summary>
		private static GameObject activeNodeParticles;

		public int id { get { return _id; } }

		void Start() {
			if(textMesh == null) { 
				textMesh = GetComponentInChildren<TextMeshPro> ();
			}

			if(textMesh != null) { 
				textMesh.text = "01"; 
			}

			// Passing false does nothing in Active, so this only keeps particles off at start.
			Active (false);
		}

		/// <summary>
		/// Animator parameters can reset while disabled, so the instant star count is set again on
		/// enable unless an animation is pending.
		/// </summary>
		void OnEnable() {
			if (!_showStarsAnimation) {
				nodeAnimationController.SetInteger(TRIGGER_STARS_INSTANT, _amountStars);
			}
		}

		/// <summary>
		/// it matches levelNodeVO to a local view node using simillar data
		/// </summary>
		/// <param name="index"> is the index that correspond to a view node in the WorldMap structure </param>
		/// <param name="levelNodeVO"> is a Level VO that contains data from a server </param>
		public void UpdateNode (int index, LevelNodeVO levelNodeVO) {
			_id = index;

			_label = levelNodeVO.label;
			_labelUpdated = false;

			_showUnlock = levelNodeVO.showUnlock;
			// Nodes showing collectibles show zero stars.
			_amountStars = levelNodeVO.showCollectibles ? 0 : levelNodeVO.starsAmount;
			_showStarsAnimation = levelNodeVO.animateStarsEarned;

			// Setting the parameter on an inactive animator would not apply; OnEnable covers that
			// case later.
			if (nodeAnimationController.isActiveAndEnabled) {
				if (!levelNodeVO.animateStarsEarned) {
					nodeAnimationController.SetInteger(TRIGGER_STARS_INSTANT, _amountStars);
				}
			}

			collectiblesContainer.SetActive(levelNodeVO.showCollectibles);

			ButtonState currentState = GetButtonState(levelNodeVO);
			SetState (currentState);
		}

		public void ShowStarsAnimation() {
			// The flag is cleared after playing so the stars animate only once per update.
			if (gameObject.activeInHierarchy && _showStarsAnimation) {
				nodeAnimationController.SetInteger(TRIGGER_STARS, _amountStars);
				_showStarsAnimation = false;
			}
		}

		/// <summary>
		/// Determines what is the node's visual state according to BusinessRules
		/// </summary>
		/// <returns>The button state.</returns>
		/// <param name="levelNodeVO">Level node VO.</param>
		private ButtonState GetButtonState (LevelNodeVO levelNodeVO) {
			ButtonState buttonState = ButtonState.Unlocked;

			// A time lock wins over everything; otherwise a pending unlock animation shows
			// Unlockable even if already unlocked.
			if (levelNodeVO.showTimeLocked) {
				buttonState = ButtonState.Locked;
			} else {
				buttonState = levelNodeVO.isUnlocked && !_showUnlock ? ButtonState.Unlocked : ButtonState.Unlockable;
			}
			return buttonState;
		}

		/// <summary>
		/// fills in the avatar list of friends, a maximum 4 supported by layout
		/// </summary>
		/// <param name="friendData">is friend's VO</param>
		/// <param name="sprite">Remote loaded sprite</param>
		public void AddFriend(FriendProgressData friendData, Sprite sprite)
		{
			if (this.friends == null) { 
				this.friends = new Dictionary<string, WorldMapNodeUserPic> ();
			}

			// Counts child objects, so pictures still waiting for Destroy still count toward the
			// limit of 4.
			if (friendsContainer.transform.childCount >= MAX_FRIENDS_TO_SHOW) {
				return;
			}

			// Null data, a null sprite or a repeated id add nothing, but the container rotation
			// below is still applied.
			if (friendData != null && friends.ContainsKey (friendData.id) == false && sprite != null) {
				GameObject newFriendView = Instantiate(userPicPrefab);
				newFriendView.transform.SetParent(friendsContainer.transform);
				newFriendView.transform.localPosition = Vector3.zero;
				// Starts at scale zero and tweens to 1 over one second.
				newFriendView.transform.localScale = Vector3.zero;
				newFriendView.transform.localRotation = Quaternion.identity;

				WorldMapNodeUserPic userPic = newFriendView.GetComponent<WorldMapNodeUserPic>();
				userPic.SetUserPic(sprite);
				userPic.SetHardMode(friendData.levelProgress.hardMode);
				friends.Add(friendData.id, userPic);

				// Fans pictures 25 degrees apart: the third child turns 50 degrees.
				newFriendView.transform.Rotate(Vector3.back, 25 * (friendsContainer.transform.childCount - 1), Space.Self);
				newFriendView.transform.DOScale(1, 1);
			}

			// Counter-rotates the fan by 7 degrees per picture to keep it centred, e.g. -28 for
			// four.
			friendsContainer.transform.localRotation = Quaternion.AngleAxis(-7 * friendsContainer.transform.childCount, Vector3.back);
		}

		/// <summary>
		/// Everything is hidden first so exactly one state's objects end up active.
		/// </summary>
		private void SetState (ButtonState newState) {
			unlockedButton.SetActive (false);
			unlockableButton.SetActive (false);
			lockedButton.SetActive (false);
			releaseDateIcon.gameObject.SetActive(false);
			textMesh.gameObject.SetActive(false);

			switch (newState) {
			case ButtonState.Unlocked:
				textMesh.gameObject.SetActive(true);
				unlockedButton.SetActive (true);
				break;
			case ButtonState.Unlockable:
				textMesh.gameObject.SetActive(true);
				unlockableButton.SetActive (true);
				break;
			case ButtonState.Locked:
				lockedButton.SetActive (true);
				releaseDateIcon.gameObject.SetActive(true);
				break;
			default:
				break;
			}
		}

		/// <summary>
		/// Applies the label once the text mesh is available
		/// </summary>
		void Update() {
			// Label is applied in Update because textMesh may only be found in Start, and Start
			// writes "01" first.
			if (!_labelUpdated) {
				if (textMesh) {
					textMesh.text = _label;
					_labelUpdated = true;
				}
			}
		}

		/// <summary>
		/// moves the shared active node particles onto this node and enables them after a delay
		/// </summary>
		public void Active (bool active) {
			if (active) {
				// create particles the first time
				if (!activeNodeParticles) {
					activeNodeParticles = Instantiate(particlePrefab);
				}

				if (activeNodeParticles) {
					var emission = activeNodeParticles.GetComponent<ParticleSystem>().emission;
					// Emission stays off while the particles move, so none spawn at the old node.
					emission.enabled = false;

					// set node as parent, so they always animate right (no animation active in inspector)
					activeNodeParticles.transform.SetParent(nodeBase.transform, false);
					activeNodeParticles.transform.localPosition = new Vector3(0, -0.94f, 0);

					// Runs on this node; if the node is disabled or destroyed first, emission
					// stays off.
					Invoke("ActivateParticlesDelayed", 0.5f);
				}
			}
		}

		public void ActivateParticlesDelayed() {
			var emission = activeNodeParticles.GetComponent<ParticleSystem>().emission;
			emission.enabled = true;
		}

		public void SetVisible (bool active) {
			if (active == false) {
				Active (false);
			}
			gameObject.SetActive (active);
		}

		public void RemoveFriends() {
			// Destroy is deferred, so childCount stays unchanged until frame end.
			foreach(Transform friendPic in friendsContainer.transform) {
				GameObject.Destroy(friendPic.gameObject);
			}

			if (this.friends != null) {
				this.friends.Clear();
			}

			friendsContainer.transform.localRotation = Quaternion.identity;
		}

		public void OnSelect () {
			if (nodeAnimationController) {
				nodeAnimationController.SetTrigger(TRIGGER_PRESS);
			}
		}

		public void AnimateUnlock () {
			if (_showUnlock) {
				StartCoroutine (AnimateUnlockTimed ());
			}
		}

		private System.Collections.IEnumerator AnimateUnlockTimed () {
			if (nodeAnimationController) {
				nodeAnimationController.SetTrigger(TRIGGER_UNLOCK);
				// The locked look stays during the first half second of the unlock animation.
				yield return new WaitForSeconds(0.5f);

				SetState (ButtonState.Unlocked);
			}
		}

		private void OnDestroy() {
			userPicPrefab = null;
			// Clears the shared reference on any node's destruction, so the next Active call
			// creates new particles.
			activeNodeParticles = null;
		}
	}
}
