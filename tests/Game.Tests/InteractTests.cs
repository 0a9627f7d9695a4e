using UnityEngine;
using Xunit;

// J9 Interact: a tap that activates nothing looks around (nearby activatables get onLook),
// activating a world item picks it up, a locked doorway refuses until the player has its key and
// then moves him to its destination, entering a location discovers it and a damage area hurts the
// player.
public class InteractTests
{
	// what a highlighted object hears when the player looks around
	class LookSeen : MonoBehaviour
	{
		public int looks;
		void onLook() { looks++; }
	}

	// a tap on the screen where the point is seen, as SwipeLook takes it
	static void tapAt(Vector3 worldPos)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(worldPos);
		Scenes.tap(new Vector2(p.x, p.y));
	}

	// an object of the level with a box collider, a trigger or not
	static GameObject worldObject(string name, Vector3 pos, bool isTrigger)
	{
		GameObject obj = new GameObject(name);
		obj.transform.position = pos;
		obj.AddComponent<BoxCollider>().isTrigger = isTrigger;
		return obj;
	}

	[Fact]
	public void activatingAnItemPicksItUpAndALockedDoorwayWantsItsKey()
	{
		GameActor player = Play.newGame();
		Vector3 start = player.transform.position;
		GameObject objItem = worldObject("Key", start + new Vector3(1f, 0.5f, 1.5f), false);
		objItem.AddComponent<WorldItem>().itemId = "CellarKey";

		GameObject objDoor = worldObject("CellarDoor", start + new Vector3(2f, 0f, 2f), false);
		objDoor.SetActive(false);
		objDoor.AddComponent<WorldDoorway>().tDestination = new GameObject("CellarStairs").transform;
		objDoor.GetComponent<WorldDoorway>().tDestination.position = start + new Vector3(20f, 0f, 5f);
		objDoor.AddComponent<KeyLock>().keyItemId = "CellarKey";
		objDoor.layer = MyGameMgr.LAYER_WORLD_OBJECT;
		LookSeen seen = objDoor.AddComponent<LookSeen>();
		objDoor.SetActive(true);
		Scenes.runFrames(2);

		// a tap at the sky activates nothing: the player looks around and the door is shown
		tapAt(Camera.main.transform.position + Camera.main.transform.forward * 60f);
		Scenes.runFrames(5);
		Assert.Equal(1, seen.looks);

		// without the key the door stays shut
		tapAt(objDoor.transform.position);
		Scenes.runFrames(60);
		Assert.Equal(start, player.transform.position);
		Assert.Contains("It's locked.", Play.eventLog());

		tapAt(objItem.transform.position);
		Assert.NotNull(player.inventory.findItembyId("CellarKey"));
		Assert.Contains("Item: Cellar Key", Play.eventLog());
		Assert.True(objItem == null);

		tapAt(objDoor.transform.position);
		Scenes.runUntil(() => player.transform.position != start, 120);
		Assert.Equal(start.x + 20f, player.transform.position.x, 2);
		Assert.Equal(start.z + 5f, player.transform.position.z, 2);
		Assert.False(objDoor.GetComponent<KeyLock>().isLocked());
		Assert.Equal(0, Engine.ErrorCount);
	}

	[Fact]
	public void enteringALocationDiscoversItAndADamageAreaHurts()
	{
		GameActor player = Play.newGame();
		GameObject objLocation = worldObject("Garden", player.transform.position, true);
		objLocation.AddComponent<WorldLocation>().locationId = "PlayerHouse";
		Scenes.runFrames(1);
		string achievement = AchievementMgr.getAchievementUniqueId(AchievementMgr.AchType.LOCATION, "PlayerHouse");
		Assert.True(PlayerDataMgr.instance.achievementMgr.verifyAchievement(achievement));
		Assert.Contains("Discovered Location:\nYour House", Play.eventLog());

		GameObject objFire = worldObject("Fire", player.transform.position, true);
		EnvironmentEffectDamage fire = objFire.AddComponent<EnvironmentEffectDamage>();
		fire.minDamage = 10;
		fire.maxDamage = 11;
		int health = player.currentHealth;
		Scenes.runFrames(1);
		Assert.Equal(health - 10, player.currentHealth);
		Assert.Equal(0, Engine.ErrorCount);
	}
}
