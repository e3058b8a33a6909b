/*
 * Switches a SkeletonAnimation's animation by name, also in edit mode, and falls back to the
 * initial state whenever the component is enabled or disabled.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class SetSpineAnimation : MonoBehaviour {

	public SkeletonAnimation _skeletonAnimation;
	public string InitalStateName = string.Empty;

	public void SetAnimation(string animationName)
	{
		_skeletonAnimation.AnimationName = animationName;
	}

	void OnEnable()
	{
		_skeletonAnimation.Reset();
		_skeletonAnimation.AnimationName = InitalStateName;
	}
		
	void OnDisable()
	{
		_skeletonAnimation.AnimationName = InitalStateName;
	}
}
