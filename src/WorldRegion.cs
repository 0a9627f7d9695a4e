/*
 * Every two seconds, checks whether the player has entered this region's collider. If so, it shows
 * the region name and game time with a fade and grants the location achievement once. The static
 * lastRegionId is shared by all regions, so a region announces itself only when it differs from
 * the last one announced.
 */
using UnityEngine;
using System.Collections;

public class WorldRegion : MonoBehaviour {

	/// <summary>
	/// Shared across instances. Returning to the same region without entering another stays silent.
	/// </summary>
	public static string lastRegionId;

	public string locationId;

	Collider col;
	int layerMask;
	LocationDef locDef;
	string txtToShow;

	// Use this for initialization
	void Start () {
		StartCoroutine (doRegionCheck ());
		// The coroutine yields before touching col, so assigning it after StartCoroutine is
		// enough.
		col = GetComponent<Collider>();
	}

	IEnumerator doRegionCheck() {
		yield return null;	// Wait for one frame
		while (true) {
			yield return new WaitForSeconds (2f);
			
			if (checkForPlayer ()) {
				lastRegionId = locationId;
				if (LocationDefMgr.getLocationDef (locationId) != null) {
					txtToShow = LocationDefMgr.getLocationDef (locationId).getText ();
				} else {
					txtToShow = locationId;
				}
				txtToShow += "\n" + MyGameMgr.getTimeDesc (MyGameMgr.gameTick);

				if (!PlayerDataMgr.instance.achievementMgr.verifyAchievement (AchievementMgr.getAchievementUniqueId(AchievementMgr.AchType.LOCATION, locationId))) {
					PlayerDataMgr.instance.achievementMgr.ensureAchievement (AchievementMgr.getAchievementUniqueId(AchievementMgr.AchType.LOCATION, locationId));

					MyGameMgr.getInstance ().showMessageWithFade(txtToShow, MyGameMgr.MESSAGE_DURATION);
				} else {

					MyGameMgr.getInstance ().showMessageWithFade(txtToShow, MyGameMgr.MESSAGE_DURATION);
				}
			}
		}
	}

	protected bool checkForPlayer() {
		if (GameMgr.instance == null) {
			return false;
		}
		if (MyGameMgr.globalState != MyGameMgr.GlobalState.PLAY) {
			return false;
		}
		if (GameConfig.linkToTarget) {
			return false;
		}
		// Ignores the first second after a level loads.
		if (Time.realtimeSinceStartup - GameActorPlayer.timeLevelLoaded < 1f) {
			return false;
		}


		if (Util.isValid (locationId) && lastRegionId != locationId) {
			if (colliderTest(col.bounds.center, PlayerInterface.instance.currentActor.myTransform.position)) {
				return true;
			}
		}
		return false;
	}
	Vector3 direction;
	Ray ray;
	bool hit;
	RaycastHit hitInfo;
	/// <summary>
	/// The point counts as inside when a ray from it toward the bounds center hits nothing of this
	/// collider. From outside, the ray hits the near face first.
	/// </summary>
	protected bool colliderTest(Vector3 center, Vector3 point) {
		direction = center - point;
        ray.origin		= point;
        ray.direction	= direction;

		hit = col.Raycast(ray, out hitInfo, direction.magnitude);
        return !hit;
	}
}
