// Stand-in for the Unity engine: UnityEngine.AudioSource, AudioListener and AudioClip (play state is kept; nothing is heard).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public AudioClip()
		{
		}

		// A placeholder clip lasts no time.
		public float length { get; internal set; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}

	public class AudioSource : Behaviour
	{
		bool playing, paused;
		float startedAt, pausedAt;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;

		// A clip that does not loop stops once its length has passed (after the frame it started in).
		public bool isPlaying
		{
			get
			{
				if (!playing || paused)
					return false;
				if (!loop && Time.time > startedAt + clip.length)
					playing = false;
				return playing;
			}
		}

		// Plays from the start, or goes on after a Pause; without a clip nothing plays.
		public void Play()
		{
			if (clip == null)
				return;
			if (playing && paused)
				startedAt += Time.time - pausedAt;
			else
				startedAt = Time.time;
			playing = true;
			paused = false;
		}

		// The last one-shot clip and its volume scale (nothing is heard).
		public AudioClip lastOneShot { get; private set; }
		public float lastOneShotVolume { get; private set; }

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			lastOneShot = clip;
			lastOneShotVolume = volumeScale;
		}

		public void Pause()
		{
			if (!playing || paused)
				return;
			paused = true;
			pausedAt = Time.time;
		}

		public void Stop()
		{
			playing = false;
			paused = false;
		}

		void OnEnable()
		{
			if (playOnAwake)
				Play();
		}

		void OnDisable()
		{
			Stop();
		}
	}
}
