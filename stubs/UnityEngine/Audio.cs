// Stand-in for the Unity engine's audio (AudioClip, AudioSource, AudioListener, AudioRolloffMode): no sound is made; a source plays for its clip's length in real time.
namespace UnityEngine
{
	public enum AudioRolloffMode
	{
		Logarithmic,
		Linear
	}

	public class AudioClip : Object
	{
		// Seconds. Clips here hold no samples, so a blank clip is 0 long unless a loader sets it.
		public float length { get; set; }
	}

	public class AudioListener : Behaviour
	{
	}

	public class AudioSource : Behaviour
	{
		bool playing;
		float endTime;
		float oneShotEnd = -1f;

		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool playOnAwake = true;
		public float maxDistance = 500f;
		public float spatialBlend;
		public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;

		// From Play until Stop or until the clip has run its length (unless looping), and while a one-shot runs.
		public bool isPlaying
		{
			get
			{
				float now = Time.realtimeSinceStartup;
				if (playing && !loop && now > endTime) playing = false;
				return playing || now <= oneShotEnd;
			}
		}

		public void Play()
		{
			PlayDelayed(0f);
		}

		public void PlayDelayed(float delay)
		{
			playing = true;
			endTime = Time.realtimeSinceStartup + delay + (clip != null ? clip.length : 0f);
		}

		// Plays the clip over whatever plays, without changing clip.
		public void PlayOneShot(AudioClip oneShot)
		{
			if (oneShot == null) return;
			oneShotEnd = System.Math.Max(oneShotEnd, Time.realtimeSinceStartup + oneShot.length);
		}

		public void Stop()
		{
			playing = false;
			oneShotEnd = -1f;
		}
	}
}
