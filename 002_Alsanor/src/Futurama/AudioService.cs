/*
 * Routes game audio requests. Music goes to MusicStream components indexed by stream id, and sound
 * effects are looked up in an AudioRegistry and played through a lazily created
 * AudioPlaybackService. Play throttles repeats per group and queues delayed sounds as AudioEvent
 * entries, which Update plays once they are due. Setting currentWorldIndex swaps the registry's
 * extra audio map for the new world, loading it from Resources or through AssetService and
 * ignoring results that arrive after the world has changed again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Futurama
{
	public class AudioService : MonoBehaviour, IAudioService
	{
		/// <summary>
		/// Worlds below this index get no extra audio, so 0 and negative indices use only the
		/// default registry entries.
		/// </summary>
		private const Int32 MIN_WORLD_INDEX_FOR_EXTRA_AUDIO_REGISTRY = 1;

		public GameObject loopedSoundEffectPrefab;
		public GameObject soundEffectPrefab;
		public AudioRegistry defaultAudioRegistry;
		public MusicStream[] musicStreams;

		private AudioPlaybackService _audioPlaybackService;

		/// <summary>
		/// Starts at Int32.MinValue so the first real assignment differs and triggers a load, while
		/// the setter ignores repeated values.
		/// </summary>
		private Int32 _currentWorldIndex = Int32.MinValue;
		public Int32 currentWorldIndex
		{
			set
			{
				if(_currentWorldIndex != value)
				{
					_currentWorldIndex = value;
					OnCurrentWorldIndexChanged();
				}
			}
		}
		private Boolean _musicEnabled;
		public Boolean musicEnabled
		{
			get
			{
				return _musicEnabled;
			}
		}
		/// <summary>
		/// Reading this creates the playback service if it does not exist yet.
		/// </summary>
		public Boolean soundEnabled
		{
			get
			{
				return audioPlaybackService.soundEnabled;
			}
		}
		public AudioPlaybackService audioPlaybackService
		{
			get
			{
				// Built on first access from this transform and the two prefabs, so those fields
				// must be assigned before any sound call or preference change.
				if(_audioPlaybackService == null)
				{
					_audioPlaybackService = new AudioPlaybackService( transform, loopedSoundEffectPrefab, soundEffectPrefab );
				}
				
				return _audioPlaybackService;
			}
		}



		/// <summary>
		/// Maps a group key to the earliest Time.time at which that key may play again. A missing
		/// key reads as 0, so a first play is never blocked.
		/// </summary>
		private Dictionary<Int32,Single> _timeToPlayNextInstanceDictionary;

		/// <summary>
		/// Audio used by FadeIn when it is called with AudioId.Default; UpdateDefaultAudio adds or
		/// replaces entries.
		/// </summary>
		private Dictionary<MusicStreamId, AudioId> _defaultAudioIdForMusicStream = new Dictionary<MusicStreamId, AudioId>() { { MusicStreamId.Game, AudioId.GameBackgroundMusic }, { MusicStreamId.WorldMap, AudioId.WorldmapBackgroundMusic } };

		List<AudioEvent> _audioEvents;


		private void Awake()
		{
			_timeToPlayNextInstanceDictionary = new Dictionary<Int32, Single>();
			_audioEvents = new List<AudioEvent>();
			_assetService = GetComponent<AssetService>();
		}

		public IMusicStream GetMusicStream( MusicStreamId id )
		{
			// The enum value is used directly as an array index, so musicStreams must be ordered
			// by MusicStreamId value, and an id past the end throws instead of returning null.
			return musicStreams[(Int32)id];
		}

		public void Crossfade( MusicStreamId from, MusicStreamId to, AudioId audioId = AudioId.Default )
		{
			FadeOut( from );
			FadeIn( to, audioId );
		}

		public void FadeIn( MusicStreamId id, AudioId audioId = AudioId.Default )
		{
			IMusicStream stream = GetMusicStream( id );
			if( stream != null )
			{
				// If the stream has no entry, TryGetValue overwrites audioId with
				// default(AudioId).
				if (audioId == AudioId.Default)
					_defaultAudioIdForMusicStream.TryGetValue (id, out audioId);

                AudioItemV1 item = GetAudioItem( audioId );
				stream.SetAudioItem( item );
				stream.FadeIn();
			}
		}

		public void FadeOut( MusicStreamId id )
		{
			IMusicStream stream = GetMusicStream( id );
			if( stream != null )
			{
				stream.FadeOut();
			}
		}

		public void SetStreamVolume( MusicStreamId id, Single volume )
		{
			IMusicStream stream = GetMusicStream( id );
			if( stream != null )
			{
				stream.SetVolume( volume );
			}
		}


		public void Play( AudioId audioId, CharacterId characterId = CharacterId.Default, Int32 variation = -1, Single delay = 0f, Single loopDuration = 0f )
		{

            if( !(soundEnabled) )
            {
                return;
            }

			Single timeToPlayNextInstance;
			AudioItemV1 item = GetAudioItem( audioId, characterId, variation );
			if( item != null && item.audioClip != null )
			{
				// Items that share a nonzero groupId throttle each other. An ungrouped item uses
				// its negated audio id as its key, so audioId 7 with groupId 0 uses key -7 and
				// throttles only itself.
				Int32 groupId = item.groupId != 0 ? item.groupId : -(Int32)item.audioId;
				_timeToPlayNextInstanceDictionary.TryGetValue( groupId, out timeToPlayNextInstance );

                if( Time.time >= timeToPlayNextInstance )
				{
					try
					{
						// The item's own delay adds to the caller's. If the sum is positive, the
						// sound is queued and Update starts it later.
						Single totalDelay = item.delay + delay;
						if( totalDelay <= 0 )
						{
							PlayAudioItem( item, loopDuration );
						}
						else
						{
							_audioEvents.Add( new AudioEvent { item = item, time = Time.time + totalDelay, loopDuration = loopDuration } );
						}

						// The throttle window starts now, even for delayed sounds. A 2 s clip with
						// overlapPercentage 25 blocks its group for 1.5 s, while 100 allows an
						// immediate repeat.
						_timeToPlayNextInstanceDictionary[groupId] = Time.time + item.audioClip.length * ( 1.0f - item.overlapPercentage / 100.0f );
					}
					catch ( Exception e ) 
					{ 
						Log.Error( "AUDIO : Failed to play sound for " + audioId, e.Message + e.StackTrace ); 
					}
				}
			}
		}

		private struct AudioEvent
		{
			public AudioItemV1 item;
			public Single time;
            public Single loopDuration;
		}

		private AudioItemV1 GetAudioItem( AudioId audioId, CharacterId characterId = CharacterId.Default, Int32 variation = -1 )
		{
			return defaultAudioRegistry.GetEventAudioItem( audioId, characterId, variation );
		}

		public Int32 GetVariationCount( AudioId audioId, CharacterId characterId = CharacterId.Default )
		{
			return defaultAudioRegistry.GetVariationCount( audioId, characterId );
		}

		public void SetUserPreferences( Boolean musicEnabled, Boolean soundEnabled )
		{
			// Does not start or stop any music itself; each stream reacts according to its own
			// playing state.
			_musicEnabled = musicEnabled;
			audioPlaybackService.soundEnabled = soundEnabled;
			
			foreach( IMusicStream stream in musicStreams )
			{
				stream.enabled = _musicEnabled;
			}
		}
		
		private void PlayAudioItem( AudioItemV1 item, Single loopDuration )
		{
            // Percent volume becomes a 0..1 factor. A positive loopDuration plays a looped sound
            // for that long, and zero or a negative value plays the clip once.
            if (loopDuration > 0.0f) 
            {
				audioPlaybackService.PlayLoopedSound( item.audioClip, item.volumePercentage / 100.0f, loopDuration );
			} 
            else 
            {
				audioPlaybackService.PlaySound( item.audioClip, item.volumePercentage / 100.0f );
			}
		}
		
		private void Update()
		{
			// Walks backward so RemoveAt does not shift entries that have not been visited yet; an
			// event fires on the first frame after its time has passed.
			for ( Int32 i = _audioEvents.Count - 1; i >= 0; i-- )
			{
                AudioEvent audioEvent = _audioEvents[i];
                if( Time.time > audioEvent.time )
                {
                    PlayAudioItem( audioEvent.item, audioEvent.loopDuration );
                    _audioEvents.RemoveAt( i );
				}
			}
		}
        
		private void OnCurrentWorldIndexChanged()
		{
			LoadExtraAudioForCurrentWorld();
		}

		private void LoadExtraAudioForCurrentWorld()
		{
			// Drops the previous world's extra entries and unloads its bundle, including assets
			// loaded from it, before anything new is loaded.
			defaultAudioRegistry.extraAudioMap = null;
			defaultAudioRegistry.UpdateLookupDictionary();
			if (_audioAssetBundle != null) {
				_audioAssetBundle.Unload (true);
			}

			if ( _currentWorldIndex >= MIN_WORLD_INDEX_FOR_EXTRA_AUDIO_REGISTRY ) 
			{
				// For world 3 the path is world03/audio. That path is tried in Resources first and
				// then through AssetService.
				var path = GetResourcePath (_currentWorldIndex);
				var worldIndex = _currentWorldIndex;
				var resourceObject = Resources.Load(path) as GameObject;
				// if the asset is in Resources folder we load the local asset is faster on mobile
				if (resourceObject != null && resourceObject.GetComponent<AudioBundleV1>() != null) {
					Log.InfoFormat ("AUDIO SERVICE : READING LOCAL BUNDLE FOR RESOURCE PATH {0}", path);
					SetExtraAudioMapFrom (resourceObject, path);
				} else {
					// The load is asynchronous. worldIndex is captured so callbacks that arrive
					// after another world change are ignored, and the loaded GameObject is
					// destroyed once its map has been copied.
					_assetService.LoadResource (path, (gameObject) => 
						{
							if (worldIndex == _currentWorldIndex) {
								SetExtraAudioMapFrom (gameObject, path);
							}
							Destroy( gameObject );
						}, 
						() => Log.WarningFormat( "AUDIO SERVICE: COULD NOT LOAD RESOURCE {0}", path ),
						( bundle ) => {
							// A bundle for a world that is no longer current is unloaded at once
							// instead of being kept.
							if (worldIndex == _currentWorldIndex) {
								_audioAssetBundle = bundle;
							} else if (bundle != null) {
								bundle.Unload (true);
							}
						}
					);
				}
			} else {
				defaultAudioRegistry.UpdateLookupDictionary();
			}
		}
		private void SetExtraAudioMapFrom(GameObject gameObject, String path) 
		{
			// A GameObject without AudioBundleV1 logs an error and leaves the registry with only
			// its default entries.
			AudioBundleV1 bundlesContainer = gameObject.GetComponent<AudioBundleV1>();
			if( bundlesContainer != null )
			{
				defaultAudioRegistry.extraAudioMap = bundlesContainer.audioMap;
				defaultAudioRegistry.UpdateLookupDictionary();
			}
			else
			{
				Log.Error( string.Format("AUDIO SERVICE: COULD NOT FIND AUDIO BUNDLE IN RESOURCE/ASSET BUNDLE {0}", path ), string.Empty );
			}
		}

        private AssetService _assetService;
		/// <summary>
		/// Bundle holding the current world's extra audio, kept so the next world change can unload
		/// it.
		/// </summary>
		private AssetBundle _audioAssetBundle;

		/// <summary>
		/// Takes effect on the next FadeIn with AudioId.Default; a stream that is already playing
		/// keeps its clip.
		/// </summary>
		public void UpdateDefaultAudio( MusicStreamId streamId, AudioId audioId)
		{
			if (!_defaultAudioIdForMusicStream.ContainsKey (streamId)) {
				_defaultAudioIdForMusicStream.Add (streamId, audioId);
			} else {
				_defaultAudioIdForMusicStream [streamId] = audioId;
			}
		}

		private String GetResourcePath(Int32 worldIndex)
		{
			return string.Format("world{0:d2}/audio",worldIndex);
		}
	}
}
