// Stand-in for the Unity engine (UnityEngine): AudioSource, AudioClip - holders, no sound is made.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public AudioClip() { }
		// Program side: a clip of the given length in seconds.
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
		public float length { get; set; } = 1f;
	}

	public class AudioSource : Behaviour
	{
		bool playing;
		float startedAt;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;

		// Playing (with a clip) until Stop/Pause, or until the clip's length has passed in game time unless it loops.
		public bool isPlaying
		{
			get
			{
				if (!playing || clip == null) return false;
				if (loop) return true;
				if (Time.time - startedAt >= clip.length) playing = false;
				return playing;
			}
		}

		public void Play() { playing = true; startedAt = Time.time; }
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
	}
}
