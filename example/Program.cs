using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The start: boots the game as the Unity player would, then hands each line typed on standard
/// input to the GUI as a press of the shown button with that command, or a touch on the shown
/// entry with that label. Ends at the end of input or when the game quits.
/// </summary>
public class Program
{
	public static void Main(string[] args)
	{
		Engine.Reset();
		Scenes.boot();
		printCommands();

		string line;
		while (!Engine.QuitRequested && (line = System.Console.ReadLine()) != null) {
			line = line.Trim();
			if (line.Length == 0 && (TouchScreenKeyboard.Last == null || TouchScreenKeyboard.Last.done)) {
				continue;
			}
			if (!Scenes.press(line)) {
				System.Console.WriteLine("no button on show has the command: " + line);
			}
			printCommands();
		}
	}

	static void printCommands()
	{
		System.Console.WriteLine("[" + Application.loadedLevelName + "] > " + string.Join(" ", Scenes.shownCommands()));
		List<string> entries = Scenes.shownEntries().ConvertAll(Scenes.entryLabel);
		if (entries.Count > 0) {
			System.Console.WriteLine("  entries: " + string.Join(" | ", entries));
		}
	}
}
