// Stand-in for the engine's audio types (AudioClip, AudioSource, AudioListener), written for this project
// from its callers. No sound is played: a source keeps its values, and isPlaying is true from Play (with a
// clip) until Stop, as for the looping music that the game plays through it.
namespace UnityEngine
{
	public class AudioClip : Object {}

	public class AudioListener : Behaviour {}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip, float volumeScale) {}
	}
}
