using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: does the host's part. It loads the splash and then reads commands from standard
/// input, one a line; after each it prints the scene, the game's state, the controls on screen and
/// what the scripts logged.
/// </summary>
public static class Program
{
	const string help = @"commands:
  frames N              advance N frames (1/30 s each)
  seconds S             advance S seconds
  click X Y             tap a point in screen pixels (y down)
  button TOOLTIP        tap the button with that tooltip
  drag X1 Y1 X2 Y2      press, move and let go
  type TEXT             type into the text field that has focus
  tilt X Y Z            set the acceleration (on a device)
  axis V                set the Horizontal axis (in the editor)
  editor on|off         run as in the editor or on a device
  online on|off         internet reachability
  pref KEY int|float|string VALUE   set a stored preference
  prefs                 print the stored preferences
  load SCENE            load a scene by name
  screen                print everything drawn in the last frame
  seed N                seed the random numbers
  pause                 send OnApplicationPause to the scripts
  quit                  send OnApplicationQuit to the scripts and stop";

	static int logShown;

	public static void Main()
	{
		Scenes.start();
		UnityEngine.Random.seed = Environment.TickCount;
		Engine.frame();
		print();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line == "" || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			if (!run(line)) break;
			print();
		}
	}

	static float number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>Carries out one command; false when the program should stop.</summary>
	static bool run(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string rest = line.Substring(w[0].Length).Trim();
		try
		{
			switch (w[0])
			{
				case "frames": Engine.frames((int)number(w[1])); break;
				case "seconds": Engine.seconds(number(w[1])); break;
				case "click": Engine.click(number(w[1]), number(w[2])); break;
				case "button":
					if (!Engine.clickButton(rest)) Console.WriteLine("no button with tooltip " + rest);
					break;
				case "drag": Engine.drag(number(w[1]), number(w[2]), number(w[3]), number(w[4])); break;
				case "type": Engine.type(rest); break;
				case "tilt": Input.acceleration = new Vector3(number(w[1]), number(w[2]), number(w[3])); break;
				case "axis": Input.axes["Horizontal"] = number(w[1]); break;
				case "editor": Application.isEditor = w[1] == "on"; break;
				case "online":
					iPhoneSettings.internetReachability = w[1] == "on" ? iPhoneNetworkReachability.ReachableViaWiFiNetwork : iPhoneNetworkReachability.NotReachable;
					break;
				case "pref":
					string value = string.Join(" ", w, 3, w.Length - 3);
					if (w[2] == "int") PlayerPrefs.SetInt(w[1], int.Parse(value));
					else if (w[2] == "float") PlayerPrefs.SetFloat(w[1], number(value));
					else PlayerPrefs.SetString(w[1], value);
					break;
				case "prefs":
					foreach (string p in PlayerPrefs.list()) Console.WriteLine("  " + p);
					break;
				case "load":
					Engine.loadScene(rest);
					Engine.frame();
					break;
				case "screen":
					foreach (GUI.Drawn d in GUI.screen) Console.WriteLine("  " + d);
					break;
				case "seed": UnityEngine.Random.seed = (int)number(w[1]); break;
				case "pause": Engine.sendToAll("OnApplicationPause"); break;
				case "quit":
					Engine.sendToAll("OnApplicationQuit");
					foreach (string p in PlayerPrefs.list()) Console.WriteLine("  " + p);
					return false;
				default: Console.WriteLine(help); break;
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
		{
			Console.WriteLine("bad command: " + line + "\n" + help);
		}
		return true;
	}

	static void print()
	{
		Console.WriteLine(string.Format("scene: {0} | state: {1} | score: {2:0.##} | energy: {3} | coins: {4} | time scale: {5}",
			Engine.sceneName, GameControl.gameState, GameGUI.score, GameControl.playerEnergy, GameControl.coinCount, Time.timeScale));
		List<string> controls = new List<string>();
		foreach (GUI.Drawn d in GUI.screen)
		{
			if (d.kind != "texture") controls.Add(d.ToString());
		}
		Console.WriteLine("controls: " + (controls.Count == 0 ? "none" : string.Join("; ", controls)));
		for (; logShown < Engine.log.Count; logShown++) Console.WriteLine("log: " + Engine.log[logShown]);
		if (logShown > Engine.log.Count) logShown = Engine.log.Count;
	}
}
