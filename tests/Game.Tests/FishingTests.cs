using UnityEngine;
using Xunit;

// J28 Fishing: with a fishing pole in hand the attack command casts into the water and the
// nearest fish swims to the hook; let go with the fish within catchRadius, it is caught: its item
// is added with "You caught a ...". Let go while it is still farther off, it swims away.
public class FishingTests
{
	[Fact]
	public void fishDrawnToTheHookIsCaughtWhenLetGoWithinReach()
	{
		Play.newGame(40);
		PlayerInterface pi = PlayerInterface.instance;
		GameActor player = pi.currentActor;

		// a pond ahead of the player, its water over its bed, and a fish keeping to its spot 7 m
		// beyond where the hook lands
		box("PondBed", MyGameMgr.LAYER_WORLD, new Vector3(0f, -3f, 9f), new Vector3(12f, 1f, 12f));
		box("Water", MyGameMgr.LAYER_WATER, new Vector3(0f, -1f, 9f), new Vector3(12f, 2f, 12f));
		GameObject fish = new GameObject("Fish");
		fish.tag = "fish";
		fish.transform.position = new Vector3(0f, -1f, 12f);
		fish.AddComponent<Fish>().itemId = "Trout";
		fish.GetComponent<Fish>().moveRadius = 1f;
		player.inventory.addItemInstance(ItemDefMgr.getItemDef("FishingPole"));
		pi.onPlayerCommand(PlayerInterface.PlayerCommand.Item, "FishingPole", null, 0, 0f);
		Scenes.runFrames(10);
		ItemModelFishingPole pole = (ItemModelFishingPole)player.gameModel.getItemModel(player.inventory.findItembyId("FishingPole"));

		// attack held until the fish bites (a ripple over it), then let go: too far, it swims off
		for (int i = 0; i < 30 && GameObject.Find("Ripple(Clone)") == null; i++) {
			Scenes.press("Attack");
		}
		Assert.NotNull(GameObject.Find("Ripple(Clone)"));
		Assert.True(Vector3.Distance(fish.transform.position, pole.tStringEnd.position) > pole.catchRadius);
		Scenes.runFrames(60);
		Assert.True(fish != null);
		Assert.Equal(0, player.inventory.getItemCount("Trout"));

		// cast again and hold until the fish is at the hook
		for (int i = 0; i < 60 && Vector3.Distance(fish.transform.position, pole.tStringEnd.position) > 1f; i++) {
			Scenes.press("Attack");
		}
		Scenes.runFrames(60);
		Assert.True(fish == null);
		Assert.Equal(1, player.inventory.getItemCount("Trout"));
		Assert.Contains(GameEventLog.instance.elemEvents, e => e.getTextElement().text == "You caught a Trout");
		Assert.Equal(0, Engine.ErrorCount);
	}

	static void box(string name, int layer, Vector3 center, Vector3 size)
	{
		GameObject obj = new GameObject(name);
		obj.layer = layer;
		obj.transform.position = center;
		obj.transform.localScale = size;
		obj.AddComponent<BoxCollider>();
	}
}
