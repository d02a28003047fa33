// Stand-in for the Unity engine: UnityEngine.ParticleSystem and Animation (play state is kept; nothing moves or is drawn).
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		bool playing, paused;
		float startedAt, pausedAt;

		public bool loop { get; set; } = true;
		public bool playOnAwake { get; set; } = true;
		public float duration { get; set; } = 5f;
		public float startLifetime { get; set; } = 5f;
		public float startDelay { get; set; }
		public float playbackSpeed { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;

		// A system that does not loop stops once its delay, duration and the last particles' lifetime have passed.
		public bool isPlaying { get { return Running() && !paused; } }

		bool Running()
		{
			if (playing && !paused && !loop && Time.time > startedAt + startDelay + duration + startLifetime)
				playing = false;
			return playing;
		}

		// Goes on after a Pause; a system already playing keeps going.
		public void Play()
		{
			if (Running() && paused)
				startedAt += Time.time - pausedAt;
			else if (!playing)
				startedAt = Time.time;
			playing = true;
			paused = false;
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

		// There are no particles to remove.
		public void Clear()
		{
		}

		void Awake()
		{
			if (playOnAwake)
				Play();
		}
	}

	// No clips are held: a Play lasts the frame it was called in.
	public class Animation : Behaviour
	{
		bool played;
		int playedFrame;

		public bool isPlaying { get { return played && Time.frameCount == playedFrame; } }

		public bool Play()
		{
			played = true;
			playedFrame = Time.frameCount;
			return true;
		}
	}
}
