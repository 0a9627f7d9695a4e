/*
 * Plays background music through the AudioSource on the same GameObject, reached via the static
 * instance set in Awake. Switching clips crossfades: doPlayClip lowers volume to zero over one
 * second, swaps and plays the new clip, then raises it back to the earlier volume over one second.
 * playCombatMusic remembers the clip it interrupts so stopCombatMusic can return to it, and
 * playDefault replays the clip last set with setDefault.
 */
using System.Collections;
using UnityEngine;

public class MusicMgr : MonoBehaviour
{
	public static MusicMgr instance;

	public AudioClip clipCombatMusic;

	protected AudioClip clipDefault;

	protected AudioClip clipCurrent;

	private void Awake()
	{
		instance = this;
	}

	public void playDefault()
	{
		if (clipDefault != null)
		{
			setCurrentMusic(clipDefault, false);
		}
	}

	public void playCombatMusic()
	{
		if (GetComponent<AudioSource>().clip != clipCombatMusic)
		{
			clipCurrent = GetComponent<AudioSource>().clip;
		}
		setCurrentMusic(clipCombatMusic, false);
	}

	public void stopCombatMusic()
	{
		if (GetComponent<AudioSource>().clip == clipCombatMusic && clipCurrent != null)
		{
			setCurrentMusic(clipCurrent, false);
		}
	}

	public void setCurrentMusic(AudioClip clip, bool setDefault)
	{
		if (setDefault)
		{
			clipDefault = clip;
		}
		// A clip already assigned is not restarted.
		if (GetComponent<AudioSource>().clip != clip)
		{
			StartCoroutine(doPlayClip(clip));
		}
	}

	private IEnumerator doPlayClip(AudioClip clip)
	{
		float startVolume = GetComponent<AudioSource>().volume;
		bool done = false;
		float timeElapsed = 0f;
		while (!done)
		{
			timeElapsed += Time.deltaTime;
			float t = timeElapsed / 1f;
			if (t > 1f)
			{
				t = 1f;
				done = true;
			}
			GetComponent<AudioSource>().volume = Mathf.Lerp(startVolume, 0f, t);
			yield return null;
		}
		GetComponent<AudioSource>().clip = clip;
		GetComponent<AudioSource>().Play();
		float targetVolume = startVolume;
		timeElapsed = 0f;
		done = false;
		while (!done)
		{
			timeElapsed += Time.deltaTime;
			float t = timeElapsed / 1f;
			if (t > 1f)
			{
				t = 1f;
				done = true;
			}
			GetComponent<AudioSource>().volume = Mathf.Lerp(0f, targetVolume, t);
			yield return null;
		}
	}
}
