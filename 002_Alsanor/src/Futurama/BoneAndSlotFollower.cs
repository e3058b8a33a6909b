using UnityEngine;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Attaches a speech bubble part to a named bone of a Spine skeleton. The bone is looked up when
	/// the follower starts; a name the skeleton lacks is logged.
	/// </summary>
	public class BoneAndSlotFollower : MonoBehaviour
	{
		public SkeletonRenderer skeletonRenderer;
		public string boneName;

		public Spine.BoneData bone { get; private set; }

		private void Start()
		{
			if (skeletonRenderer == null)
			{
				skeletonRenderer = GetComponentInParent<SkeletonRenderer>();
			}
			if (skeletonRenderer == null || skeletonRenderer.skeleton == null)
			{
				return;
			}
			foreach (Spine.BoneData data in skeletonRenderer.skeleton.Data.Bones)
			{
				if (data.Name == boneName)
				{
					bone = data;
					return;
				}
			}
			Log.WarningFormat("BONE FOLLOWER: bone {0} not found", boneName);
		}
	}
}
