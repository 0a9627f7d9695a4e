/*
 * Loads the named level when the player's current actor enters this trigger. All other colliders
 * are ignored.
 */
using UnityEngine;

public class LevelTrigger : MonoBehaviour
{
	public string levelToLoad;

	private void Start()
	{
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject != PlayerInterface.instance.currentActor.gameObject)
		{
			return;
		}
		Application.LoadLevel(levelToLoad);
	}
}
