/*
 * Builds the level path of one world on the meta map and places friends' avatars on it.
 * InitLevelNodes first finds or creates a shared node cache, then fills group01 (and group02 for
 * long worlds) with pooled MetaMapLevelNode objects. It records each node in _levelNodes by its
 * level index within the world, and the boss nodes are set up separately. Later calls such as
 * GetCurrentLevelNode, SetCollectiblesLevelIndex and AddFriends look nodes up through that
 * dictionary. Hide resets the nodes and returns them to the cache for the next world. Because of
 * this, InitLevelNodes must run before Hide or AddFriends.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Alsanor.Futurama {
	public class MetaMapLevelContainer : MonoBehaviour {
	
		private const int ITEMS_PER_ROW = 3;
		private const int MAX_FRIENDS_PER_NODE = 3;
		/// <summary>
		/// A long world is split into a PART01 group and a PART02 group, each with its own boss
		/// node. For a 50-level world this gives 19 nodes plus the final boss in group01, and 29
		/// nodes plus the half boss in group02.
		/// </summary>
		private const int BIG_WORLD_PART01 = 20;
		private const int BIG_WORLD_PART02 = 30;
		private const string LEVEL_NODE_CACHE = "LevelNodeCache";

		public MetaMapLevelNode bossNodelNode;
		public GameObject levelNodePrefab;
		public GameObject friendPrefab;
		public SpriteLibrary fakeFriendsImageLibrary;

		public Transform group01;
		public Transform group02;
		public MetaMapLevelNode bossNodeHalf;
		public GameObject bossNodeHalfConnection;
		public Image bossNodeConnection;
		public Image bossNodeConnectionInversed;
		public Image worldConnection;

		public Sprite connectionUnlockedSprite;
		public Sprite connectionLockedSprite;

		/// <summary>
		/// Keyed by level index within the world (0-based). Both grid nodes and boss nodes are
		/// stored here.
		/// </summary>
		private Dictionary<int, MetaMapLevelNode> _levelNodes = new Dictionary<int, MetaMapLevelNode>();
		private ImageCachingService _imageCachingService;
		private int _worldIndex;
		private GameObject _levelNodeCache;
	
		void Awake()
		{
			_imageCachingService = GameObject.FindGameObjectWithTag("Services").GetComponent<ImageCachingService>();
		}

		void GetLevelCache()
		{
			// The cache sits three levels up, so every container under that ancestor shares one
			// pool. It is created at local position zero when absent.
			var cache = transform.parent.parent.parent.FindChild(LEVEL_NODE_CACHE);
			if (!cache) {
				_levelNodeCache = new GameObject();
				_levelNodeCache.name = LEVEL_NODE_CACHE;
				_levelNodeCache.transform.SetParent(transform.parent.parent.parent );
				_levelNodeCache.transform.localPosition = Vector3.zero;
			} else {
				_levelNodeCache = cache.gameObject;
			}
		}

		public void InitLevelNodes(MetaMapMediator.WorldInfo worldInfo)
		{
			GetLevelCache();
			bossNodelNode.gameObject.SetActive(true);

			_worldIndex = worldInfo.worldIndex;
			// Worlds of up to 30 levels use a single group. World index 21 also takes the
			// single-group layout, but with inverted rows.
			if (worldInfo.levelCount <= BIG_WORLD_PART02) {
				ShortLevelCount(worldInfo);

			} else if (worldInfo.worldIndex == 21) {
				ShortLevelCount(worldInfo, true);
			} else {
				LongLevelCount(worldInfo);
			}
		}

		public void InitWorldConnection(MetaMapMediator.WorldInfo worldInfo)
		{
			worldConnection.sprite = worldInfo.nextWorldIsUnlocked ? connectionUnlockedSprite : connectionLockedSprite;
		}


		void ShortLevelCount(MetaMapMediator.WorldInfo worldInfo, bool inverseOrder = false)
		{
			var levelCount = worldInfo.levelCount;
			bossNodeHalf.gameObject.SetActive(false);
			bossNodeHalfConnection.SetActive(false);
			bossNodeConnectionInversed.enabled = false;
			bossNodeConnection.enabled = true;
			
			// The last level becomes the boss node with no grid position (-1). A level with no
			// entry in stars shows 0 stars.
			bossNodelNode.Init(_worldIndex, levelCount - 1,
			                   worldInfo.firstLevelNumber + levelCount - 1, worldInfo.levels[levelCount - 1],
			                   (levelCount - 1 >= worldInfo.stars.Count ? 0 : worldInfo.stars[levelCount - 1]),
			                   -1);
			
			_levelNodes[levelCount - 1] = bossNodelNode;
			// The boss level has been placed, so only the remaining levels go into group01.
			levelCount--;
			AddLevelNodes(levelCount, worldInfo.firstLevelNumber, group01, worldInfo, inverseOrder);
		}
		
		void LongLevelCount(MetaMapMediator.WorldInfo worldInfo)
		{
			int levelCount = worldInfo.levelCount;
			bossNodelNode.Init(_worldIndex, levelCount - 1,
			                   worldInfo.firstLevelNumber + levelCount - 1, worldInfo.levels[levelCount - 1],
			                   (levelCount - 1 >= worldInfo.stars.Count ? 0 : worldInfo.stars[levelCount - 1]), -1);
			
			bossNodeHalf.Init(_worldIndex, BIG_WORLD_PART02 - 1, 
			                  worldInfo.firstLevelNumber + BIG_WORLD_PART02 - 1, worldInfo.levels[BIG_WORLD_PART02 - 1],
			                  (BIG_WORLD_PART02 - 1 >= worldInfo.stars.Count ? 0 : worldInfo.stars[BIG_WORLD_PART02 - 1]), -1);
			
			bossNodeHalf.gameObject.SetActive(true);
			bossNodeHalfConnection.SetActive(true);
			
			bossNodeConnectionInversed.enabled = true;
			bossNodeConnection.enabled = false;
			
			_levelNodes[levelCount - 1] = bossNodelNode;
			_levelNodes[BIG_WORLD_PART02 - 1] = bossNodeHalf;
			// group01 holds indices 30 and up with an offset of 30 and ends pointing left. group02
			// holds indices 0 to 28 and ends pointing down.
			AddLevelNodes(BIG_WORLD_PART01 - 1, worldInfo.firstLevelNumber + BIG_WORLD_PART02, group01, worldInfo, true, BIG_WORLD_PART02, MetaMapLevelNode.Direction.Left);
			AddLevelNodes(BIG_WORLD_PART02 - 1, worldInfo.firstLevelNumber, group02, worldInfo, false, 0, MetaMapLevelNode.Direction.Down);
		}

		/// <summary>
		/// Lays out levelCount nodes as a snake on rows of three, with the highest index first. i
		/// is the grid position, and each node's level index is derived from it.
		/// </summary>
		private void AddLevelNodes(int levelCount, 
		                           int firstLevelNumber,
		                           Transform parentTransform,
		                           MetaMapMediator.WorldInfo worldInfo,
		                           bool inversed = false,
		                           int worldLevelIndexOffset = 0,
		                           MetaMapLevelNode.Direction endDirection = MetaMapLevelNode.Direction.Down)
		{
			for (int i = 0; i < levelCount; i++) {

				// Before the row swap, position i maps to indices counting down from the top. With
				// levelCount 29 and offset 0, i=0 gives 28.
				int worldLevelIndex = worldLevelIndexOffset + levelCount - i - 1 ;
				// Taking the cache's first child and reparenting it below removes it from the
				// cache, so the next call gets a fresh node.
				GameObject go = GetLevelNode();
				
				go.SetActive(true);
				go.transform.SetParent(parentTransform);
				go.transform.localScale = Vector3.one;
				go.transform.localPosition = Vector3.zero;
				var node = go.GetComponent<MetaMapLevelNode> ();
				// Integer row i/3 gives 3 % 2 = 1 on even rows and 3 % 3 = 0 on odd rows, so d
				// marks even rows. inversed flips this to odd rows.
				int d = ITEMS_PER_ROW % (int)((Mathf.Floor(i / ITEMS_PER_ROW) % 2) + 2);
				if (inversed) {
					d = d == 0 ? 1 : 0;
				}
				// On marked rows the columns become -2, 0 and +2, which reverses the row. With
				// levelCount 29, positions 0, 1 and 2 get 26, 27 and 28, and positions 3, 4 and 5
				// keep 25, 24 and 23.
				int offsetDirection = d * ((i % ITEMS_PER_ROW - 1) * 2) ;

				worldLevelIndex = worldLevelIndex + offsetDirection;
				// A short last row can push an index below zero. For example, with levelCount 7,
				// position 6 would get -2, and it is clamped to 0.
				if (worldLevelIndex < 0) {
					worldLevelIndex = 0;
				}
				// Subtracting the offset makes the displayed number count from the group's
				// firstLevelNumber.
				int level = firstLevelNumber + worldLevelIndex - worldLevelIndexOffset;
				int starsCount = worldLevelIndex >= worldInfo.stars.Count ? 0 : worldInfo.stars[worldLevelIndex];
				// Only the last node in the group gets the caller's end connector. The others take
				// their connector from their grid position.
				node.endDirection = (i == levelCount - 1) ? endDirection : MetaMapLevelNode.Direction.None;
				node.inversed = inversed;
				node.Init(_worldIndex, worldLevelIndex, level, worldInfo.levels[worldLevelIndex], starsCount, i);
				
				_levelNodes[worldLevelIndex] = node;
			}
		}

		/// <summary>
		/// Scans indices from high to low and returns the highest node whose level is Done or
		/// Current. It returns null if no node is unlocked.
		/// </summary>
		public MetaMapLevelNode GetCurrentLevelNode()
		{
			for (int i = _levelNodes.Count - 1; i >= 0; i--) {
				if (_levelNodes[i].done) {
					return _levelNodes[i];
				}
			}
			return null;
		}

		public void SetCollectiblesLevelIndex(int localLevelIndex)
		{
			// An index past the recorded nodes falls back to the final boss node.
			MetaMapLevelNode node = localLevelIndex >= _levelNodes.Count ? bossNodelNode : _levelNodes [localLevelIndex];
			node.SetCollectiblesActive (true);
		}

		public void AddFriends(List<FriendProgressData> friends)
		{
			MetaMapFriendView friendView;
			GameObject friend = null;
			for (int i = 0, total = friends.Count; i < total; i++) {
				var friendData = friends[i];
				var friendWorldProgress = friendData.levelProgress;

				// Friends with negative progress are skipped. The node shown is the one for the
				// level returned by Next(), and only when it lies in this world.
				if (friendWorldProgress.world < 0 || friendWorldProgress.level < 0) {
					continue;
				}
				Progress friendLevelProgress = friendWorldProgress.Next();
				if (friendLevelProgress.world != _worldIndex) {
					continue;
				}
				var levelNode = friendLevelProgress.level >= _levelNodes.Count ? bossNodelNode : _levelNodes[friendLevelProgress.level];
				// At most three friends are shown per node. Any others are logged and dropped
				// without creating an object.
				if (levelNode.friendsCount >= MAX_FRIENDS_PER_NODE) {

					Log.Debug(string.Format("META MAP : DISCARDING FRIEND {0}, WORLD = {1}, LEVEL = {2}", friendData.id, friendWorldProgress.world, friendLevelProgress.level));	
					continue;
				}

				friend = GameObject.Instantiate(friendPrefab);
				friendView = friend.GetComponent<MetaMapFriendView>();
				friendView.SetPicture(GetPicture(friendData.pictureSpriteId));
				friendView.SetHardMode(friendWorldProgress.hardMode);

				levelNode.AddFriend(friend);
			}
		}

		private Sprite GetPicture(string id)
		{
			// Starts from the fallback picture. It is replaced by the cached image for the id, or
			// else by a sprite of that name from fakeFriendsImageLibrary when one exists.
			Sprite picture = _imageCachingService.GetFallbackPicture();
			if (_imageCachingService.HasImage(id)) {
				picture = _imageCachingService.GetImage(id);
			} else if (fakeFriendsImageLibrary != null) {
				Sprite debugPicture =  fakeFriendsImageLibrary.GetSpriteByName(id);
				picture = debugPicture ?? picture;
			}

			return picture;
		}

		private GameObject GetLevelNode()
		{
			if (_levelNodeCache.transform.childCount > 0) {
				return _levelNodeCache.transform.GetChild(0).gameObject;
			}

			return GameObject.Instantiate(levelNodePrefab);
		}

		/// <summary>
		/// Each node is reset before it goes back to the cache. It is then deactivated so
		/// GetLevelNode can reactivate it for the next world, and the dictionary is cleared last.
		/// </summary>
		public void Hide()
		{
			int n = group01.childCount;
			Transform child;
			for (int i = n - 1; i >= 0; i--) {
				child = group01.GetChild(i);
				child.gameObject.GetComponent<MetaMapLevelNode>().Reset();
				child.SetParent(_levelNodeCache.transform);
				child.gameObject.SetActive(false);
			}

			n = group02.childCount;
			for (int i = n - 1; i >= 0; i--) {
				child = group02.GetChild(i);
				child.gameObject.GetComponent<MetaMapLevelNode>().Reset();
				child.SetParent(_levelNodeCache.transform);
				child.gameObject.SetActive(false);
			}

			bossNodelNode.GetComponent<MetaMapLevelNode>().Reset();
			bossNodeHalf.GetComponent<MetaMapLevelNode>().Reset();

			bossNodeConnectionInversed.enabled = false;
			bossNodelNode.gameObject.SetActive(false);
			bossNodeHalf.gameObject.SetActive(false);
			bossNodeConnection.enabled = false;
			bossNodeConnectionInversed.enabled = false;
			bossNodeHalfConnection.gameObject.SetActive(false);

			_levelNodes.Clear();
		}

		void OnDestroy()
		{
			// Clears references to the nodes and prefabs when the container is destroyed.
			for (int i = 0, total = _levelNodes.Count; i < total; i++) {
				if (_levelNodes.ContainsKey(i)) {
					_levelNodes[i] = null;
				}
			}
			_levelNodes.Clear();
			levelNodePrefab = null;
			friendPrefab = null;
		}
	}
}
