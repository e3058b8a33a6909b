using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Plays sound effects on audio sources made from the two prefabs under a parent transform:
	/// one-shot sounds on reused idle sources, looped sounds on a source each until they are
	/// stopped, faded out or their duration ends.
	/// </summary>
	public class AudioPlaybackService
	{
		private class LoopedSound
		{
			public AudioSource source;
			public float volume;
			public float stopTime = float.MaxValue;
			public float fadeTime;
		}

		/// <summary>
		/// Runs the looped sounds' stops and fades on the frame loop.
		/// </summary>
		private class Ticker : MonoBehaviour
		{
			public AudioPlaybackService service;

			private void Update()
			{
				service.Update();
			}
		}

		private readonly Transform _parent;
		private readonly GameObject _loopedSoundEffectPrefab;
		private readonly GameObject _soundEffectPrefab;
		private readonly List<AudioSource> _sources = new List<AudioSource>();
		private readonly List<LoopedSound> _loopedSounds = new List<LoopedSound>();
		private bool _soundEnabled = true;

		public AudioPlaybackService(Transform parent, GameObject loopedSoundEffectPrefab, GameObject soundEffectPrefab)
		{
			_parent = parent;
			_loopedSoundEffectPrefab = loopedSoundEffectPrefab;
			_soundEffectPrefab = soundEffectPrefab;
			parent.gameObject.AddComponent<Ticker>().service = this;
		}

		/// <summary>
		/// Turning sound off stops the looped sounds at once.
		/// </summary>
		public bool soundEnabled
		{
			get { return _soundEnabled; }
			set
			{
				_soundEnabled = value;
				if (!value)
				{
					StopAllLoopedSounds(0f);
				}
			}
		}

		public void PlaySound(AudioClip clip, float volume)
		{
			if (!_soundEnabled || clip == null)
			{
				return;
			}
			var source = _sources.Find(s => !s.isPlaying) ?? CreateSource(_soundEffectPrefab, false);
			if (!_sources.Contains(source))
			{
				_sources.Add(source);
			}
			source.clip = clip;
			source.volume = volume;
			source.Play();
		}

		/// <summary>
		/// Loops the clip for duration seconds.
		/// </summary>
		public void PlayLoopedSound(AudioClip clip, float volume, float duration)
		{
			StartLooped(clip, volume, Time.time + duration);
		}

		/// <summary>
		/// Loops the clip until StopLoopedSound or StopAllLoopedSounds.
		/// </summary>
		public void StartLoopedSound(AudioClip clip, float volume)
		{
			StartLooped(clip, volume, float.MaxValue);
		}

		/// <summary>
		/// Fades the loops of the clip out over fadeTime seconds.
		/// </summary>
		public void StopLoopedSound(AudioClip clip, float fadeTime)
		{
			foreach (var sound in _loopedSounds)
			{
				if (sound.source.clip == clip)
				{
					FadeOut(sound, fadeTime);
				}
			}
		}

		public void StopAllLoopedSounds(float fadeTime)
		{
			foreach (var sound in _loopedSounds)
			{
				FadeOut(sound, fadeTime);
			}
			Update();
		}

		private void StartLooped(AudioClip clip, float volume, float stopTime)
		{
			if (!_soundEnabled || clip == null)
			{
				return;
			}
			var sound = new LoopedSound { source = CreateSource(_loopedSoundEffectPrefab, true), volume = volume, stopTime = stopTime };
			sound.source.clip = clip;
			sound.source.volume = volume;
			sound.source.Play();
			_loopedSounds.Add(sound);
		}

		private static void FadeOut(LoopedSound sound, float fadeTime)
		{
			sound.fadeTime = fadeTime;
			sound.stopTime = Mathf.Min(sound.stopTime, Time.time + fadeTime);
		}

		private AudioSource CreateSource(GameObject prefab, bool loop)
		{
			var go = prefab != null ? Object.Instantiate(prefab) : new GameObject(loop ? "LoopedSoundEffect" : "SoundEffect");
			go.transform.SetParent(_parent);
			var source = go.GetComponent<AudioSource>();
			if (source == null)
			{
				source = go.AddComponent<AudioSource>();
			}
			source.loop = loop;
			return source;
		}

		private void Update()
		{
			for (int i = _loopedSounds.Count - 1; i >= 0; i--)
			{
				var sound = _loopedSounds[i];
				float remaining = sound.stopTime - Time.time;
				if (remaining <= 0f)
				{
					sound.source.Stop();
					Object.Destroy(sound.source.gameObject);
					_loopedSounds.RemoveAt(i);
				}
				else if (remaining < sound.fadeTime)
				{
					sound.source.volume = sound.volume * remaining / sound.fadeTime;
				}
			}
		}
	}
}
