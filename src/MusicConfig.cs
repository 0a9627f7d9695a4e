/*
 * Hands its clip to MusicMgr at Start as the new default.
 */
using UnityEngine;

public class MusicConfig : MonoBehaviour
{
	public AudioClip musicClip;

	private void Start()
	{
		if (MusicMgr.instance != null)
		{
			MusicMgr.instance.setCurrentMusic(musicClip, true);
		}
	}
}
