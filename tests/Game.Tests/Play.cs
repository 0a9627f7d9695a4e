using System.Collections.Generic;
using System.IO;
using UnityEngine;

// Play: the start-up the tests share (a data folder, a reset engine, the boot to the main menu, a new game through character creation), the event log's lines and a finger dragged on the screen.
public static class Play
{
	// the data path set, a fresh empty folder when none is given, then the engine reset (the path
	// first: Reset clears PlayerPrefs, which load again from the path in effect at their next use)
	public static string reset(string dataPath = null)
	{
		if (dataPath == null) dataPath = Directory.CreateTempSubdirectory().FullName;
		Engine.PersistentDataPath = dataPath;
		Engine.Reset();
		// the same rolls (loot, hits, criticals) on every run
		UnityEngine.Random.InitState(1);
		return dataPath;
	}

	// as reset, then the boot to the main menu
	public static string boot(string dataPath = null)
	{
		dataPath = reset(dataPath);
		Scenes.boot();
		return dataPath;
	}

	// a boot with a fresh data folder, New pressed, the character made and frames more frames run:
	// the player's actor
	public static GameActor newGame(int frames = 0, string classLabel = "Warrior")
	{
		boot();
		Scenes.press("New");
		createCharacter(classLabel);
		Scenes.runFrames(frames);
		return PlayerInterface.instance.currentActor;
	}

	// the first level's character creation, from its first screen (the race) on to the class, the
	// body and the name, typed on the keyboard; then the portrait and health after it
	public static void createCharacter(string classLabel = "Warrior", string name = "Player")
	{
		Scenes.press("Next");
		Scenes.press(classLabel);
		Scenes.press("Next");
		Scenes.press("Next");
		Scenes.press("EnterName");
		Scenes.press(name);
		Scenes.press("Done");
	}

	// the event log's lines, after the few frames it takes to show the latest
	public static List<string> eventLog()
	{
		Scenes.runFrames(4);
		List<string> list = new List<string>();
		foreach (SimpleGUIElement elem in GameEventLog.instance.elemEvents) {
			list.Add(elem.getTextElement().text);
		}
		return list;
	}

	// one finger held on the screen for frames frames, moving by delta each frame
	public static void drag(Vector2 pos, Vector2 delta, int frames)
	{
		Touch t = new Touch();
		t.fingerId = 1;
		t.position = pos;
		t.phase = TouchPhase.Began;
		Input.SetTouches(t);
		Scenes.runFrames(1);
		for (int i = 0; i < frames; i++) {
			t.phase = TouchPhase.Moved;
			t.deltaPosition = delta;
			t.position += delta;
			Input.SetTouches(t);
			Scenes.runFrames(1);
		}
		t.phase = TouchPhase.Ended;
		t.deltaPosition = Vector2.zero;
		Input.SetTouches(t);
		Scenes.runFrames(1);
		Input.SetTouches();
	}
}
