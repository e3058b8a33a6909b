/*
 * Shows one level on the meta-map path. Init sets the number, lock, date-lock and star display
 * from the level's status, and it draws the connector toward the next node. The container sets
 * endDirection and inversed before calling Init. The node also holds friends' avatars, which
 * alternate with a collectibles icon. Reset clears connectors and friends so the node can be
 * reused.
 */
using UnityEngine;

namespace Alsanor.Futurama {
	public class MetaMapLevelNode : MonoBehaviour {
		public enum Direction
		{
			None,
			Left,
			Down
		}

		private const float FRIEND_PICTURE_OFFSET = 10.0f;
	
		public TMPro.TextMeshProUGUI label;
		public GameObject lockPanel;
		public GameObject numberPanel;
		public GameObject[] starGroup;
		public GameObject collectiblesIcon;

		private RectTransform friendsContainer;
		public UnityEngine.UI.Image backgroundImage;
		public Sprite unlockedSprite;
		public Sprite lockedSprite;
		private int worldIndex;
		private int _levelIndex;
		public Sprite connectionUnlockedSprite;
		public Sprite connectionLockedSprite;
		public GameObject lockDate;

		public UnityEngine.UI.Image up;
		public UnityEngine.UI.Image right;
		public UnityEngine.UI.Image down;
		public UnityEngine.UI.Image left;
		public UnityEngine.UI.Image bossConnection;

		public int friendsCount = 0;

		public int levelIndex
		{
			get {
				return _levelIndex;
			}
		}

		public bool inversed { get; set; }
		
		public Direction endDirection { get; set; }
		
		public bool done { get; set; }

		public void Init(int worldIndex, int levelIndex, int globalIndex, MetaMapMediator.WorldStatus status, int stars, int gridPosition)
		{
			// The friends container is looked up here, so Init must run before AddFriend, Reset or
			// SetCollectiblesActive can use it.
			friendsContainer = (RectTransform) transform.FindChild("FriendsContainer");
			bool levelIsUnlocked = (status == MetaMapMediator.WorldStatus.Done || status == MetaMapMediator.WorldStatus.Current);
			bool levelIsLocked = status == MetaMapMediator.WorldStatus.Locked;
			bool levelIsLockedDate = status == MetaMapMediator.WorldStatus.LockedDate;
		
			done = levelIsUnlocked;
			this.worldIndex = worldIndex;
			_levelIndex = levelIndex;
			label.text = globalIndex.ToString();
		
			numberPanel.SetActive(levelIsUnlocked);
			lockPanel.SetActive(levelIsLocked);
			lockDate.SetActive(levelIsLockedDate);
		
			for(int i = 0 ; i < 3 ; i++){
				// Only the single star group at index stars-1 is shown, and only for Done levels.
				// For example, 2 stars shows starGroup[1], and 0 stars shows none.
				starGroup[i].SetActive(stars - 1 == i && status == MetaMapMediator.WorldStatus.Done);
			}
		
			backgroundImage.sprite = levelIsUnlocked ? unlockedSprite : lockedSprite;

			if (bossConnection) {
				bossConnection.sprite = levelIsUnlocked ? connectionUnlockedSprite : connectionLockedSprite;
			}

			// A node that ends a group shows its fixed left or down connector. Any other node
			// derives its connector from the grid position.
			switch (endDirection) {

			case Direction.None:
				SetNodeConnection(gridPosition, levelIsUnlocked);
				break;
			case Direction.Left:
				left.enabled = true;
				left.sprite = levelIsUnlocked ? connectionUnlockedSprite : connectionLockedSprite;
				break;
			case Direction.Down:
				down.enabled = true;
				down.sprite = levelIsUnlocked ? connectionUnlockedSprite : connectionLockedSprite;
				break;
			}

			SetCollectiblesActive (false);
		}

		/// <summary>
		/// Boss nodes pass -1 and get no grid connector.
		/// </summary>
		public void SetNodeConnection(int value, bool unlocked)
		{
			if (value == -1) {
				return;
			}

			// Rows of three alternate direction. Row parity and column pick left, right or down,
			// and inversed swaps the choice. For example, position 4 is row 1, column 1, which
			// gives left, or right when inversed.
			bool goingRight = Mathf.FloorToInt(value / 3) % 2 == 0;

			UnityEngine.UI.Image image = null;

			switch (value % 3) {
			case 0 :
				if (goingRight) {
					image = inversed ? left : down;
				} else {
					image = inversed ? down : left;
				}
				break;
			case 1 :
				if (goingRight) {
					image = inversed ? left : right;
				} else {
					image = inversed ? right : left;
				}
				break;
			case 2 :
				if (goingRight) {
					image = inversed ? down : right;
				} else {
					image = inversed ? right : down;
				}
				break;
			}

			image.sprite = unlocked ? connectionUnlockedSprite : connectionLockedSprite;
			image.enabled = true;
		}

		public void AddFriend(GameObject friendItem)
		{
			friendItem.transform.SetParent(friendsContainer);
			friendItem.transform.localScale = Vector3.one;
			// Each new avatar is moved 10 units right and 10 down for every friend already
			// present, so the third friend sits at (20, -20).
			float posOffset = friendsCount * FRIEND_PICTURE_OFFSET;
			friendItem.transform.localPosition = new Vector3(posOffset, - posOffset, 0.0f);

			friendsCount++;
		}

		public void SetCollectiblesActive(bool active)
		{
			// The friends container and the collectibles icon are never shown at the same time.
			friendsContainer.gameObject.SetActive (!active);
			if (collectiblesIcon) {
				collectiblesIcon.SetActive (active);
			}
		}

		public void Reset()
		{
			if (left) {
				left.enabled = false;
			}
			if (right) {
				right.enabled = false;
			}
			if (down) {
				down.enabled = false;
			}
			if (up) {
				up.enabled = false;
			}

			if (friendsContainer) {
				int n = friendsContainer.childCount;
				// Destroy only takes effect after the current frame, so the children can still be
				// read by index while the loop runs.
				for (int i = 0; i < n; i++) {
					Destroy (friendsContainer.GetChild (i).gameObject);
				}
			}
			friendsCount = 0;
		}

		public void Click()
		{
			// Passes the stored world and level index to the MetaMapView found among the parents
			// to start the level.
			this.GetComponentInParent<MetaMapView>().StartLevel(worldIndex, _levelIndex);
		}
	}
}
