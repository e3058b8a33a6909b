/*
 * Music playback control: the audio item, fades, volume, track index and an enable setter.
 */
namespace Alsanor.Futurama
{
	public interface IMusicStream
	{
		void SetAudioItem(AudioItemV1 audioItem);
		void FadeIn();
		void FadeOut();
		void SetVolume(float volume);
		void SwitchTrack(int newIndex);
		bool enabled { set; }
	}
}
