// Stand-in for spine-unity: the skeleton components (global namespace), whose AnimationState plays on the frame loop.
using Spine;
using UnityEngine;
using AnimationState = Spine.AnimationState;

/// <summary>
/// The skeleton data asset; no skeleton file is read here.
/// </summary>
public class SkeletonDataAsset : ScriptableObject
{
	public float scale = 0.01f;
}

/// <summary>
/// Holds a skeleton. Its data starts empty (no asset is loaded here), and Reset keeps that data.
/// </summary>
public class SkeletonRenderer : MonoBehaviour
{
	public SkeletonDataAsset skeletonDataAsset;
	public Skeleton skeleton;

	public SkeletonRenderer()
	{
		Reset();
	}

	public Skeleton Skeleton
	{
		get { return skeleton; }
	}

	/// <summary>
	/// Builds the skeleton anew from its data.
	/// </summary>
	public virtual void Reset()
	{
		skeleton = new Skeleton(skeleton == null ? new SkeletonData() : skeleton.data);
	}
}

/// <summary>
/// A skeleton with an AnimationState that each frame's Update moves on by Time.deltaTime and applies.
/// </summary>
public class SkeletonAnimation : SkeletonRenderer
{
	public AnimationState state;
	public bool loop;
	string _animationName;

	/// <summary>
	/// Also builds a new AnimationState, so handlers added to the old one no longer hear it.
	/// </summary>
	public override void Reset()
	{
		base.Reset();
		state = new AnimationState(new AnimationStateData(skeleton.data));
		_animationName = null;
	}

	/// <summary>
	/// Setting it plays that animation on track 0 (looping if loop is set); empty clears the track.
	/// </summary>
	public string AnimationName
	{
		set
		{
			if (_animationName == value)
			{
				return;
			}
			_animationName = value;
			if (string.IsNullOrEmpty(value))
			{
				state.ClearTrack(0);
			}
			else
			{
				state.SetAnimation(0, value, loop);
			}
		}
	}

	void Update()
	{
		state.Update(Time.deltaTime);
		state.Apply(skeleton);
	}
}
