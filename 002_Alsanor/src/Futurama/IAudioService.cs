/*
 * Audio contract: plays clips by AudioId and character, fades and crossfades music streams, sets
 * stream volume and stores user music and sound preferences.
 */
namespace Alsanor.Futurama
{
	public interface IAudioService
	{
		bool musicEnabled { get; }
		bool soundEnabled { get; }
		int currentWorldIndex { set; }

		/// <summary>
		/// Optional arguments default to CharacterId.Default, variation -1, delay 0 and
		/// loopDuration 0; GetVariationCount reports how many variations one audio and character
		/// pair has.
		/// </summary>
		void Play(AudioId audioId, CharacterId characterId = CharacterId.Default, int variation = -1, float delay = 0f, float loopDuration = 0f);
		int GetVariationCount(AudioId audioId, CharacterId characterId = CharacterId.Default);
		void SetUserPreferences(bool musicEnabled, bool soundEnabled);
		void Crossfade(MusicStreamId from, MusicStreamId to, AudioId audioId = AudioId.Default);
		void FadeIn(MusicStreamId id, AudioId audioId = AudioId.Default);
		void FadeOut(MusicStreamId id);
		void SetStreamVolume(MusicStreamId id, float volume);
		void UpdateDefaultAudio(MusicStreamId streamId, AudioId audioId);
	}
}
