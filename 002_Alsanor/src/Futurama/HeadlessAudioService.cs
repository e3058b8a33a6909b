/*
 * Audio service that plays nothing. Music and sound always read as disabled, and every play, fade,
 * crossfade and volume call returns without effect. Variation counts are zero and no music stream
 * is returned.
 */
namespace Alsanor.Futurama
{
    public class HeadlessAudioService : IAudioService
    {
        /// <summary>
        /// The only state kept here: stored and read back unchanged, and not used by any other
        /// member.
        /// </summary>
        public int currentWorldIndex { get; set; }

        public bool musicEnabled
        {
            get { return false; }
        }

        public bool soundEnabled
        {
            get { return false; }
        }

        public void Play(AudioId audioId, CharacterId characterId = CharacterId.Default, int variation = -1,
            float delay = 0,
            float loopDuration = 0)
        {
        }

        public void SetUserPreferences(bool musicEnabled, bool soundEnabled)
        {
        }

        public int GetVariationCount(AudioId audioId, CharacterId characterId = CharacterId.Default)
        {
            return 0;
        }

        public void SetMusicStreamTrack(MusicStreamId id, int trackIndex)
        {
        }

        public IMusicStream GetMusicStream(MusicStreamId id)
        {
            // Always null, so callers that use the stream must check for it.
            return null;
        }

        public void Crossfade(MusicStreamId from, MusicStreamId to, AudioId audioId = AudioId.Default)
        {
        }

        public void FadeIn(MusicStreamId id, AudioId audioId = AudioId.Default)
        {
        }

        public void FadeOut(MusicStreamId id)
        {
        }

        public void SetStreamVolume(MusicStreamId id, float volume)
        {
        }

        public void PlaySound(UnityEngine.AudioClip clip, float volume)
        {
        }

        public void UpdateDefaultAudio(MusicStreamId streamId, AudioId audioId)
        {
        }
    }
}
