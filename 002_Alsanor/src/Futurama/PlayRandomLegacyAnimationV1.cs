/*
 * Plays a randomly chosen clip from the object's legacy Animation component at a fixed interval.
 * Start collects every clip name and picks one interval between minTime and maxTime. Update starts
 * a new random clip each time real time passes _nextTime.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Futurama
{
	[RequireComponent(typeof (Animation))]
	public class PlayRandomLegacyAnimationV1 : MonoBehaviour
	{
		private Animation _animation;
		private string[] list;

		public float minTime = 2f;
		public float maxTime = 20f;
		private float _nextTime;
		private float _loopSeed;


		private void Start()
		{
			_animation = GetComponent<Animation>();
			list = GetAnimationNames(_animation);
			// The interval is drawn only once, so each instance keeps its own constant period,
			// which staggers the instances.
			_loopSeed = Random.Range(minTime, maxTime);
		}

		private void PlayRandom()
		{
			_animation.Play(list[Random.Range(0, list.Length)]);
		}

		private void Update () 
		{
			// _nextTime starts at 0, so the first clip plays on the first frame. Real time is
			// used, so time scaling has no effect on the interval.
			if (Time.realtimeSinceStartup > _nextTime) {
				_nextTime = Time.realtimeSinceStartup + _loopSeed;
				PlayRandom ();
			}
		}

		private string[] GetAnimationNames(Animation anim)
		{
			List<string> names = new List<string>();
			foreach(AnimationState state in anim) names.Add(state.name);
			return names.ToArray();
		}
	}
}
