/*
 * Plays music on one AudioSource whose volume moves toward a target each frame. FadeIn and FadeOut
 * only set the target and a playing flag, and the source stops once a fade down reaches 0. The
 * enabled setter starts or stops playback only while the stream is logically playing.
 */
using System;
using UnityEngine;

namespace Alsanor.Futurama
{
	[RequireComponent(typeof(AudioSource))]
	public class MusicStream : MonoBehaviour, IMusicStream
	{
		private const Single fadeTime = 2.0f;
		/// <summary>
		/// Volume units per second, so a fade from 0 to 1 takes 2 seconds.
		/// </summary>
		private const Single fadeSpeed = 0.5f;

		[Serializable]
		public class MusicTrack
		{
			public AudioClip clip;
		}
		
		public MusicTrack[] musicTracks;
		private Single _targetVolume;
		private Boolean _playing;


		private Boolean _enabled;
		public Boolean enabled
		{
			set
			{
				// When the stream is not playing, only the flag is stored, and a later FadeIn
				// decides whether to start the source.
				if( _playing )
				{
					if( value && !_enabled )
					{
						_audioSource.Play();
					}
					else if( !value && _enabled )
					{
						_audioSource.Stop();
					}
				}
				
				_enabled = value;
			}
		}

		private AudioSource _audioSource;
		private MusicTrack _currentTrack;
		
		private Single _audioItemVolume = 1f;

		private void Awake()
		{
			_audioSource = GetComponent<AudioSource>();
			_audioSource.volume = _targetVolume = 0;
			// Track 0 is only an initial clip; SetAudioItem replaces it. An empty musicTracks
			// array logs a warning here.
			SwitchTrack( 0 );
		}

		private void Update()
		{
			if( _audioSource.volume < _targetVolume )
			{
				_audioSource.volume += fadeSpeed * Time.deltaTime;
				
				if( _audioSource.volume >= _targetVolume )
				{
					_audioSource.volume = _targetVolume;
				}
			}
			else if( _audioSource.volume > _targetVolume )
			{
				_audioSource.volume -= fadeSpeed * Time.deltaTime;
				
				if( _audioSource.volume <= _targetVolume )
				{
					_audioSource.volume = _targetVolume;
					
					// Reaching 0 by any route stops the source, including SetVolume(0).
					if( _targetVolume == 0 )
					{
						_audioSource.Stop();
					}
				}
			}
		}
		
		public void SetAudioItem( AudioItemV1 audioItem )
		{
			_audioSource.clip = audioItem.audioClip;
			_audioItemVolume = audioItem.volumePercentage / 100f;
		}

		public void FadeIn()
		{
			// While disabled, the target is still set and _playing becomes true, so enabling later
			// starts playback at the ramped volume.
			if( !( _playing ) && _enabled )
			{
				if( !_audioSource.isPlaying )
				{
					_audioSource.Play();
				}
			}
			
			_targetVolume = _audioItemVolume;
			_playing = true;
		}
		
		public void FadeOut()
		{
			_targetVolume = 0;
			_playing = false;
		}

		public void SetVolume( Single volume ) 
		{
			// Changes only the target, so the volume ramps there at fadeSpeed and the playing
			// state stays as it is.
			_targetVolume = volume;	
		}
		
		public void SwitchTrack( Int32 newIndex )
		{
			// An out-of-range index keeps the current clip and track.
			if( newIndex >= musicTracks.Length )
			{
				Log.Warning( string.Format( "There is no music track for index {0}!", newIndex ), string.Empty );
				return;
			}
			
			_currentTrack = musicTracks[ newIndex ];
			_audioSource.clip = _currentTrack.clip;
		}
	}
}
