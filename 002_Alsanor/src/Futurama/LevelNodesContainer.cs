/*
 * Drives the level nodes of one world map. SetLevelData pushes per-level data into the nodes.
 * SetCurrentActiveNode marks the active node, culls nodes far from it and attaches nearby friends
 * to nodes. Clicks are hit-tested by projecting each node's corner markers into screen space with
 * the same vertical bend that WorldMapBending supplies. Clicks count only when acceptInput is true
 * and no drag is in progress. A successful click on the active node raises onLevelClicked and
 * turns input off until a caller sets acceptInput again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Alsanor.Futurama
{
	public class LevelNodesContainer : MonoBehaviour, IEndDragHandler, IPointerClickHandler, IBeginDragHandler
	{
		public List<FriendProgressData> friendData { get; set; }

		public event Action<int> onLevelClicked = delegate {};

		public int currentWorldIndex { get; set; }

		public List<WorldMapNode> nodes;

		public SpriteLibrary fakeFriendsImageLibrary;

		public bool acceptInput { get; set; }
		public int highestLevelIndex { get; set; }

		/// <summary>
		/// Screen-pixel margin added on every side of a node's projected rectangle, so slightly
		/// missed taps still count.
		/// </summary>
		private const int LEVEL_NODE_TOUCH_TOLORANCE = 25;

		/// <summary>
		/// Nodes farther than this from the main camera, in world units, are never hit-tested.
		/// </summary>
		private const float DISTANCE_TO_BE_CLICKABLE = 100f;

		/// <summary>
		/// Number of nodes past the active one that stay visible; -1 turns culling off entirely.
		/// </summary>
		public int cullNodesAhead = 4;

		private WorldMapBending _worldMapBending;
		private bool _dragging;
		/// <summary>
		/// Starts at -1 so that the first SetCurrentActiveNode call always runs the visibility and
		/// friend pass.
		/// </summary>
		private int _currentActiveNode = -1;

		/// <summary>
		/// A friend is shown when their next level is at most this many levels beyond the local
		/// player's.
		/// </summary>
		private const int SHOW_FRIENDS_AHEAD = 1;

		private ImageCachingService _imageCachingService;
		private AudioService _audioService;

		private void Awake()
		{
			GameObject servicesObj = GameObject.FindGameObjectWithTag("Services");
			if(servicesObj)
			{
				_imageCachingService = servicesObj.GetComponent<ImageCachingService>();
				_audioService = servicesObj.GetComponent<AudioService>();
			}
			_worldMapBending = GetComponent<WorldMapBending>();
		}

		/// <summary>
		/// Extra entries beyond the node count are ignored, and nodes without an entry are left
		/// unchanged.
		/// </summary>
		public void SetLevelData(LevelNodeVO[] nodeVOs)
		{
			for(var i=0; i<nodeVOs.Length; i++)
			{
				if(i < nodes.Count)
				{
					nodes[i].UpdateNode(i, nodeVOs[i]);
				}
			}
		}

		public void SetCurrentActiveNode(int levelIndex)
		{
			// The pass reruns only when the index changes; repeating the same index does nothing.
			if(_currentActiveNode != levelIndex)
			{
				int j = 0;
				WorldMapNode worldMapNode = null;
				for(int k=0; k<nodes.Count; k++)
				{
					worldMapNode = nodes[k];
	
					if(cullNodesAhead != -1)
					{
						// The visible window runs from levelIndex-1 to levelIndex+cullNodesAhead.
						// For example, levelIndex 5 with cullNodesAhead 4 shows nodes 4 through 9.
						worldMapNode.SetVisible( (j <= levelIndex + cullNodesAhead) && ( !(j < levelIndex-1) ));
					}

					worldMapNode.Active( j == levelIndex );

					j++;

				}

				if(friendData != null)
				{
					// The local position and each friend's next level are both converted to single
					// ints, so they can be compared across worlds.
					int nextLevelIndex = new Progress{world = currentWorldIndex, level = levelIndex}.ToInt();
					//Show which players are next to you
					for (int l = 0; l < friendData.Count; l++)
					{
						FriendProgressData friendProgressData = friendData[l];

						if (!friendProgressData.isLocalPlayer)
						{
							Progress nextFriendProgress = friendProgressData.levelProgress.Next();

							int nextFriendLevelIndex = nextFriendProgress.ToInt();

							// With nextLevelIndex as N, a friend is placed when their next level
							// is N or N+1. The node is then chosen by the level number within the
							// world only.
							if (nextFriendLevelIndex >= nextLevelIndex && nextFriendLevelIndex <= nextLevelIndex + SHOW_FRIENDS_AHEAD)
							{
								if( nextFriendProgress.level < nodes.Count ) 
								{
									WorldMapNode friendNode = nodes[nextFriendProgress.level];
									friendNode.AddFriend(friendProgressData, GetPicture(friendProgressData.pictureSpriteId));
								}
							}
						}
					}
				}
			}
			_currentActiveNode = levelIndex;
		}

		public void ShowStarsAnimation()
		{
			// Plays the stars animation on the node just before highestLevelIndex, so the index
			// must lie between 1 and nodes.Count-1. For example, 3 targets nodes[2].
			if(highestLevelIndex > 0 && highestLevelIndex < nodes.Count)
			{
				WorldMapNode worldMapNode = nodes[highestLevelIndex -1];
				worldMapNode.ShowStarsAnimation();
			}
		}

		private Sprite GetPicture (string id)
		{
			// The fallback picture is used unless the cache or the sprite library supplies an
			// image for the id.
			Sprite picture = _imageCachingService.GetFallbackPicture();

			if(_imageCachingService.HasImage(id))
			{
				picture = _imageCachingService.GetImage(id);
			}
			else if(fakeFriendsImageLibrary != null)
			{
				Sprite spriteByName = fakeFriendsImageLibrary.GetSpriteByName(id);
				picture = spriteByName ?? picture;
			}
			return picture;
		}


		public void UnlockNodeAnimation(int index)
		{
			nodes[index].AnimateUnlock();
			_audioService.Play(AudioId.UnlockNode, CharacterId.Default);
		}

		public void HideNode(int i)
		{
			nodes[i].SetVisible(false);
		}


		public void OnBeginDrag (PointerEventData eventData)
		{
			_dragging = true;
		}

		public void OnEndDrag (PointerEventData eventData)
		{
			_dragging = false;
		}

		public void OnPointerClick (PointerEventData eventData)
		{
			
			// Ignores taps that end a drag and taps made while input is locked.
			if(_dragging || !acceptInput)
			{
				return;
			}
			
			foreach(WorldMapNode output in this.nodes)
			{
				bool isTouching = this.IsTouching(eventData.position, output);
				bool isActive = _currentActiveNode == output.id;
				if (isTouching)
				{ 
					if(isActive)
					{
						if(onLevelClicked != null)
						{
							output.OnSelect();
							this.onLevelClicked(output.id);
							// Locks input and stops after the first matching active node, so only
							// one level click is raised.
							acceptInput = false;
							break;
						}
					}
				}
			}
		}

		private bool IsTouching (Vector3 pos, WorldMapNode node)
		{
			// Builds screen-space bounds from the node's topLeft and bottomRight markers. It tests
			// the pointer against them with y increasing upward, since topLeft.y is treated as the
			// top.
			Matrix4x4 v = Camera.main.worldToCameraMatrix;
			Matrix4x4 p = Camera.main.projectionMatrix;
			float distance = Vector3.Distance(node.transform.position, Camera.main.transform.position);
			bool touching = false;
			if (distance <= DISTANCE_TO_BE_CLICKABLE)
			{
				Vector3 topLeft = this.ProjectIntoScreenSpace(v, p, node.topLeft.transform.position);
				Vector3 bottomRight = this.ProjectIntoScreenSpace(v, p, node.bottomRight.transform.position);
				touching = (pos.x > topLeft.x - LEVEL_NODE_TOUCH_TOLORANCE 
					&& pos.x < bottomRight.x + LEVEL_NODE_TOUCH_TOLORANCE 
					&& pos.y > bottomRight.y - LEVEL_NODE_TOUCH_TOLORANCE 
					&& pos.y < topLeft.y + LEVEL_NODE_TOUCH_TOLORANCE);
			}
			return touching;
		}

		/// <summary>
		/// Moves the point into view space and adds _BendAmount times (z/100)² to y, then projects
		/// it. For example, z = -50 gives f = -0.5 and a lift of 0.25 × _BendAmount. The result is
		/// mapped from -1..1 to pixels; Screen.width / 2 is integer division.
		/// </summary>
		private Vector3 ProjectIntoScreenSpace (Matrix4x4 V, Matrix4x4 P, Vector3 pos)
		{
			pos = V.MultiplyPoint(pos);
			float f = pos.z / 100f;
			pos += new Vector3(0f, _worldMapBending._BendAmount, 0f) * f * f;
			pos = P.MultiplyPoint(pos);
			return new Vector3(Screen.width / 2 * (pos.x + 1f), Screen.height / 2 * (pos.y + 1f), pos.z);
		}
	}
}
