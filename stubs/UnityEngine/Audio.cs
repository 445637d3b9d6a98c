// Stand-in for Unity 4's engine (UnityEngine): AudioClip, AudioSource. They hold their values; nothing is heard.
// Prefab form: { "type": "AudioSource", "clip": "res:Sound/Player/R_Jump", "loop": true, "volume": 0.5 }.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public AudioClip() { }
	}

	public class AudioSource : Behaviour
	{
		bool m_Playing;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }

		// Playing from Play until Stop or Pause (a clip never ends by itself here, as no time is heard).
		public bool isPlaying { get { return m_Playing && clip != null && enabled && gameObject != null && gameObject.activeInHierarchy; } }

		public void Play() { m_Playing = true; }
		public void Stop() { m_Playing = false; }
		public void Pause() { m_Playing = false; }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}
}
