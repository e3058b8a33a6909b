/*
 * Awake writes the configured scale, 0.01 by default, onto the attached SkeletonAnimation's
 * skeleton data asset.
 */
using UnityEngine;

namespace Alsanor.Utils
{
	[RequireComponent (typeof (SkeletonAnimation))]
	public class SetSpineAnimationScaleV1 : MonoBehaviour
	{
		public float scale = 0.01f;

		void Awake()
		{
			var skeletonAnimation = GetComponent<SkeletonAnimation>();
			if (skeletonAnimation != null)
			{
				skeletonAnimation.skeletonDataAsset.scale = scale;
			}
		}
	}
}
