/*
 * Plays one-shot clips on an assigned AudioSource and reports when the effect may be reused, which
 * is 5 s after the clip ends or immediately after Stop.
 */
using System;
using UnityEngine;

namespace Alsanor.Futurama
{
	[RequireComponent(typeof(AudioSource))]
	public class SoundEffect : MonoBehaviour
	{
		private const Single SELF_DESTRUCT_DELAY = 5.0f;

		/// <summary>
		/// Not fetched in Awake, so it must be assigned on the prefab.
		/// </summary>
		public AudioSource _source;
		
		private Single _timeToBeReused;
		
		public Boolean isReadyToBeReused
		{
			get
			{
				return Time.time > _timeToBeReused;
			}
		}
		
		private void Awake()
		{
			_timeToBeReused = 0.0f;
		}
		
		public void Play( AudioClip clip, Single volume )
		{
			_source.clip = clip;
			_source.Play();
			_source.volume = volume;
			
			// A 1.2 s clip started at time 10 becomes reusable after 16.2.
			_timeToBeReused = Time.time + clip.length + SELF_DESTRUCT_DELAY;
		}
		
		public void Stop()
		{
			_source.Stop();
			_timeToBeReused = 0.0f;
		}
	}
}
