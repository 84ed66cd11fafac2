// Stand-in for the Unity engine: AudioClip and AudioSource; they keep their settings and play state (no sound here).
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
	}

	public sealed class AudioSource : Behaviour
	{
		bool m_Playing;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public float dopplerLevel { get; set; } = 1f;
		public float panLevel { get; set; } = 1f;
		public bool mute { get; set; }
		public bool loop { get; set; }
		public int priority { get; set; } = 128;
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public bool playOnAwake { get; set; } = true;
		public AudioRolloffMode rolloffMode { get; set; }
		/// <summary>
		/// Stays true after Play here; Unity sets it false when a non-looping clip ends.
		/// </summary>
		public bool isPlaying { get { return m_Playing; } }

		public void Play() { m_Playing = clip != null; }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public enum AudioRolloffMode
	{
		Logarithmic = 0,
		Linear = 1
	}
}
