// The start: plays the engine's part for the main menu scene and runs it on commands typed one a line:
//   click X Y    a left click at screen pixels, from the bottom left
//   type TEXT    keys typed, one a frame (a cheat code, say)
//   frames N     N frames with no input
// After each command it prints what the screen shows, the loaded level and what Debug printed.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

static class Program
{
	static void Main()
	{
		EngineHost.Reset();
		Screen.width = 1920;
		Screen.height = 1080;

		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();

		GameObject menu = new GameObject("Menu");
		MainMenu mainMenu = menu.AddComponent<MainMenu>();
		foreach (FieldInfo field in typeof(MainMenu).GetFields())
			if (field.FieldType == typeof(Texture2D)) field.SetValue(mainMenu, new Texture2D(256, 64) { name = field.Name });
		mainMenu.introCutscene = new MovieTexture { name = "introCutscene" };
		mainMenu.menuSkin = new GUISkin();
		menu.AddComponent<Cheats>().m_Codes = new List<string> { "givemeglue", "takemetogod", "traveltopuzzle01", "traveltopuzzle02",
			"traveltopuzzle04", "traveltopuzzle05", "traveltopuzzle06", "traveltothevoid", "traveltotutorial", "killnanny" };

		Run(1);
		Show();
		string line;
		while (!EngineHost.HasQuit && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			if (words[0] == "click" && words.Length == 3)
			{
				Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
				Input.Hold("mouse 0", true);
				Run(1);
				Input.Hold("mouse 0", false);
				Run(2);
			}
			else if (words[0] == "type" && words.Length == 2)
			{
				foreach (char key in words[1])
				{
					Input.Hold(key.ToString(), true);
					Input.Type(key.ToString());
					Run(1);
					Input.Hold(key.ToString(), false);
				}
				Run(1);
			}
			else if (words[0] == "frames" && words.Length == 2) Run(int.Parse(words[1]));
			else { Console.WriteLine("? click X Y | type TEXT | frames N"); continue; }
			Show();
		}
		Console.WriteLine(EngineHost.HasQuit ? "Quit." : "End of input.");
	}

	static void Run(int frames)
	{
		for (int i = 0; i < frames && !EngineHost.HasQuit; i++) EngineHost.Frame();
	}

	static void Show()
	{
		Console.WriteLine("--- screen " + Screen.width + "x" + Screen.height);
		foreach (string drawn in EngineHost.Drawn) Console.WriteLine("  " + drawn);
		Console.WriteLine("--- level: " + (Application.loadedLevelName == "" ? "(main menu scene)" : Application.loadedLevelName));
		foreach (string log in EngineHost.Logs) Console.WriteLine("--- log: " + log);
		EngineHost.Logs.Clear();
	}
}
