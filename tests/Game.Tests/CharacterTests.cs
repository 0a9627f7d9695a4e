using System.Collections.Generic;
using UnityEngine;
using Xunit;

// J3 Create a character: a new game's first level gives the starting items as the player arrives,
// then starts its CutSceneCustomizeCharacter; race, class, face and name chosen there make the
// player's character, his portrait is taken after it, and the next save keeps it all.
public class CharacterTests
{
	static string dataPath;

	static void boot(bool fresh)
	{
		dataPath = Play.boot(fresh ? null : dataPath);
	}

	// A new game, and the player arriving in the level's character creation scene.
	static void startCreation()
	{
		boot(true);
		Assert.True(Scenes.press("New"));
		Assert.True(CutScene.cutSceneIsRunning);
		Assert.True(Scenes.isShown("GuiChooseRace"));
	}

	// The model's head with its face modifiers, as the model prefab holds it.
	static MeshModMgr addHead(GameModel model)
	{
		GameObject head = Scenes.addChild(model.transform, "Head");
		head.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new Vector3[1] };
		foreach (string id in new[] { "Brow", "Nose", "Mouth", "JawWidth", "Cheekbone", "JawLength" }) {
			MeshModifier mm = Scenes.addChild(head.transform, id).AddComponent<MeshModifier>();
			mm.modId = id;
			mm.vertexInfo = new List<VertexInfo> { new VertexInfo { index = 0, weight = 1f, modDir = Vector3.up } };
		}
		return head.AddComponent<MeshModMgr>();
	}

	// A touch on the slider at 0.8 of its length.
	static void slide(string command)
	{
		SimpleGUIElement slider = SimpleGUI.instance.findShownElement(command);
		slider.calcScreenRect();
		Vector2 pos = new Vector2(slider.r.left + slider.r.getWidth() * 0.8f, slider.r.getCenter().y);
		slider.processActivated(pos, SimpleGUI.FINGER_SIMULATED);
		slider.processReleased(pos, SimpleGUI.FINGER_SIMULATED);
	}

	// the name typed on the on-screen keyboard
	static void typeName(string name)
	{
		Assert.True(Scenes.press("EnterName"));
		Assert.True(Scenes.press(name));
	}

	static float baseValue(Attribute.AttributeId id)
	{
		return PlayerDataMgr.instance.mainActor.attMgr.getAttribute(id).getBaseValue();
	}

	[Fact]
	public void raceClassFaceAndNameMakeTheSavedCharacter()
	{
		startCreation();
		Assert.True(Scenes.touchEntry("Half-Elf Female"));
		GameActor player = PlayerDataMgr.instance.mainActor;
		Assert.Equal("elfFemale", player.gameModel.name);
		MeshModMgr head = addHead(player.gameModel);
		Assert.True(Scenes.press("Next"));
		Assert.True(Scenes.touchEntry("Rogue"));
		Assert.True(Scenes.press("Next"));
		slide("Brow");
		Assert.Equal(0.6f, head.getById("Brow").currentMod, 3);
		Assert.True(head.GetComponent<MeshFilter>().mesh.vertices[0].y > 0f);
		Assert.True(Scenes.press("Next"));
		typeName("Ilsa");
		Assert.True(Scenes.press("Done"));

		// after creation: the portrait, a Rogue's recipes; the starting items from before it
		Assert.False(CutScene.cutSceneIsRunning);
		Assert.True(Scenes.isShown(MyGameMgr.TAG_GUI_GAME));
		Assert.NotNull(PlayerDataMgr.instance.portraitImageData);
		Assert.True(PlayerDataMgr.instance.recipeMgr.hasRecipe("I266"));
		Assert.Equal(3, player.inventory.getItemCount("Bread"));
		Assert.Equal(0, Engine.ErrorCount);

		// the next save keeps the character, its header the portrait; a loaded game skips creation
		GameState.saveGame(FileMgr.instance.getAutoSaveFilename());
		DataMgr header = GameState.loadGameDataMgr(FileMgr.instance.getReadStreamLocal(FileMgr.instance.getAutoSaveFilename()));
		Assert.Equal(PlayerDataMgr.instance.portraitImageData, header.getDataTable(PlayerDataMgr.DATA_TABLE_NAME).getByteArray(PlayerDataMgr.PROP_SCREENSHOT));
		boot(false);
		Assert.True(Scenes.press("Continue"));
		Scenes.runFrames(60);
		Assert.False(CutScene.cutSceneIsRunning);
		Assert.True(Scenes.isShown(MyGameMgr.TAG_GUI_GAME));
		player = PlayerDataMgr.instance.mainActor;
		Assert.Equal("Ilsa", player.name);
		Assert.Equal("elfFemale", player.modelId);
		Assert.Equal("elfFemale", player.defaultModelId);
		Assert.Equal("Rogue", player.classId);
		Assert.Equal(new[] { "Rogue" }, player.listTalentGroupIds.ToArray());
		Assert.Equal(14f, baseValue(Attribute.AttributeId.STRENGTH));
		Assert.Equal(14f, baseValue(Attribute.AttributeId.AGILITY));
		Assert.Equal(10f, baseValue(Attribute.AttributeId.SPIRIT));
		Assert.True(PlayerDataMgr.instance.recipeMgr.hasRecipe("I273"));
		Assert.Equal(0, Engine.ErrorCount);
	}

	[Fact]
	public void professionEmptyNameAndGodmodeFollowThePanelsRules()
	{
		startCreation();
		Assert.True(Scenes.press("Next"));
		Assert.True(Scenes.press("Warrior"));
		Assert.True(Scenes.press("Next"));
		Assert.Equal(15f, baseValue(Attribute.AttributeId.STRENGTH));

		// the Knight adds 3 strength
		SimpleText txtProfession = Object.FindObjectOfType<CycleProfession>().textId;
		for (int i = 0; i < 4 && txtProfession.text != "Knight"; i++) {
			Assert.True(Scenes.press("ProfessionNext"));
		}
		Assert.Equal("Knight", txtProfession.text);
		Assert.True(Scenes.press("ApplyProfession"));
		Assert.Equal(18f, baseValue(Attribute.AttributeId.STRENGTH));

		// an empty name is refused for "Player"; "godmode" gives the debug talents and points
		Assert.True(Scenes.press("Next"));
		typeName("");
		Assert.Equal("Player", Object.FindObjectOfType<PanelChooseName>().elemEnterName.getTextElement().text);
		typeName("godmode");
		Assert.True(Scenes.press("Done"));
		GameActor player = PlayerDataMgr.instance.mainActor;
		Assert.Equal(new[] { "Warrior", "Debug" }, player.listTalentGroupIds.ToArray());
		Assert.Equal(100, player.talentMgr.talentPointsToSpend);
		Assert.Equal(30, player.attMgr.attributePointsToSpend);
		// the starting items came before creation, the full health and energy after it
		Assert.Equal(20000, player.inventory.getGold());
		Assert.Equal((int)player.getMaxHealth(), player.currentHealth);
		Assert.Equal(0, Engine.ErrorCount);
	}
}
