using System.Collections.Generic;
using UnityEngine;
using Xunit;

// J26 Map and fast travel: entering the level's MapLocalRegion sets the map scene and position; the Map
// button shows the local map with the time, the player's place, the tracked quest's marker and
// the labels of the group's locations and zone exits; a location's label fast travels when the location allows it; a cut
// scene's travelToLocId loads the location's scene and places the player at its target; the minimap button toggles compass
// and minimap.
public class MapTests
{
	static List<string> mapLabels()
	{
		List<string> labels = new List<string>();
		foreach (SimpleGUIElement elem in GuiMapLocalOverlay.instance.mapContainer.getChildren()) {
			if (elem.isEnabled && elem.useAutoLayout) labels.Add(elem.getTextElement().text);
		}
		return labels;
	}

	[Fact]
	public void regionSetsTheMapWhichShowsTimePlaceAndLabelsAndTravelPlacesThePlayer()
	{
		GameActor player = Play.newGame();
		player.setWorldPositionAndRotation(new Vector3(5f, 0f, -5f), Quaternion.identity);

		// the level's map region is 20 m square around the origin; a road out
		GameObject objRoad = new GameObject("RoadToTower");
		objRoad.transform.position = new Vector3(-5f, 0f, 5f);
		objRoad.AddComponent<ZoneConnection>().locationId = "ArchmageFinal";
		// the tracked quest's current step is marked at the trader, in the map's far corner
		new GameObject("Trader").transform.position = new Vector3(-10f, 0f, 10f);
		PlayerDataMgr.instance.questMgr.addQuest("RatProblem");
		Assert.True(PlayerDataMgr.instance.questMgr.trackQuest("RatProblem"));
		Scenes.runFrames(2);
		Assert.Equal("PlayerHouse", PlayerDataMgr.instance.mapScene);
		Assert.NotNull(GuiMapLocalOverlay.instance.mapElem.GetComponent<Renderer>().material.mainTexture);

		Assert.True(Scenes.press("Map"));
		Assert.True(Scenes.isShown(Scenes.TAG_GUI_MAP));
		Assert.True(GameMgr.instance.isGamePaused());
		Assert.Equal(0.75f, PlayerDataMgr.instance.mapPos.x, 3);
		Assert.Equal(0.25f, PlayerDataMgr.instance.mapPos.y, 3);
		Assert.Equal(MyGameMgr.getTimeDesc(MyGameMgr.gameTick), GuiMapLocalOverlay.instance.elemTime.getTextElement().text);
		Assert.Equal(new List<string> { "Your House", "The Archmage's Tower", "The Harbour", "RoadToTower" }, mapLabels());
		Assert.True(GuiMapLocalOverlay.instance.questMarkerElem.isEnabled);
		Assert.Equal(GuiMapLocalOverlay.instance.calcGuiMapPos(new Vector2(0f, 1f)), GuiMapLocalOverlay.instance.questMarkerElem.relPos);
		// the tower allows no fast travel: its label leaves the player where he is
		Assert.True(Scenes.press("The Archmage's Tower"));
		Assert.True(Scenes.isShown(Scenes.TAG_GUI_MAP));
		Assert.Equal(new Vector3(5f, 0f, -5f), player.transform.position);
		Assert.True(Scenes.press("CloseMap"));
		Assert.False(GameMgr.instance.isGamePaused());

		// The minimap button switches from the compass to the minimap and back.
		KGFMapSystem mapSystem = Object.FindObjectOfType<GuiMinimap>().mapSystem;
		Assert.False(mapSystem.minimapEnabled);
		Assert.True(Scenes.press("Minimap"));
		Assert.True(mapSystem.minimapEnabled);
		Assert.True(Scenes.press("Minimap"));
		Assert.False(mapSystem.minimapEnabled);

		// Fast travel from the map: the harbour's scene, the player at its start object.
		Assert.True(Scenes.press("Map"));
		Assert.True(Scenes.press("The Harbour"));
		Assert.True(Scenes.runUntil(() => Application.loadedLevelName == "Harbour" && Scenes.isSettled(), 600));
		Assert.Equal(GameObject.Find("PlayerStart").transform.position, player.transform.position);
		player.setWorldPositionAndRotation(new Vector3(5f, 0f, -5f), Quaternion.identity);

		// A cut scene that ends in travel: the tower's scene, the player at its start object.
		GameObject objCut = Scenes.triggerBox("CutSceneTower", player.transform.position);
		CutSceneSimple cs = Scenes.add<CutSceneSimple>(objCut);
		cs.cutSceneID = "ToTower";
		cs.travelToLocId = "ArchmageFinal";
		Scenes.add<EventDelay>(Scenes.addChild(objCut.transform, "Event00")).duration = 0.5f;
		Assert.True(Scenes.runUntil(() => Application.loadedLevelName == "ArchmageFinal" && Scenes.isSettled(), 600));
		Scenes.runFrames(30);
		Assert.Equal("ArchmageFinal", PlayerDataMgr.instance.currentScene);
		Assert.Equal(MyGameMgr.GlobalState.PLAY, MyGameMgr.globalState);
		Assert.Equal(GameObject.Find("PlayerStart").transform.position, player.transform.position);
		Assert.True(Scenes.isShown(MyGameMgr.TAG_GUI_GAME));
		Assert.Equal(0, Engine.ErrorCount);
	}
}
