/*
 * Copies the color field into the skeleton's RGBA tint every frame, also in edit mode, and once
 * from Awake.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class TintSpineSkeleton : MonoBehaviour {

	public SkeletonAnimation _skeletonAnimation;

	public Color color;

	void Awake()
	{
		Update();
	}

	void Update()
	{
		// Skips the tint until both the component and its skeleton exist.
		if (_skeletonAnimation != null && _skeletonAnimation.skeleton != null)
		{
			_skeletonAnimation.skeleton.R = color.r;
			_skeletonAnimation.skeleton.G = color.g;
			_skeletonAnimation.skeleton.B = color.b;
			_skeletonAnimation.skeleton.A = color.a;
		}
	}
}
