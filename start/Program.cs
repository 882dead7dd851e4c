/*
 * Drives the game from a text console. The first argument picks the lite build, the scenes start,
 * and each line of standard input becomes one command that advances frames, feeds input or changes
 * device settings. After each command it prints the scene, game state, score, energy, coins, time
 * scale, the non-texture controls drawn in the last frame and any log lines not yet shown. Blank
 * lines and lines starting with # are skipped, so a commented script can be piped in.
 */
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
	/// <summary>
	/// Printed for an unknown command and after a command that fails to parse.
	/// </summary>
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
  screen                print everything drawn in the last frame and what the camera sees
  seed N                seed the random numbers
  pause                 send OnApplicationPause to the scripts
  quit                  send OnApplicationQuit to the scripts and stop";

	/// <summary>
	/// How many entries of Engine.log have been printed already, so each printout shows only the
	/// new ones.
	/// </summary>
	static int logShown;

	/// <summary>The argument "lite" starts the lite build.</summary>
	public static void Main(string[] args)
	{
		Scenes.isLiteVersion = args.Length > 0 && args[0] == "lite";
		Scenes.start();
		// Seeded after Scenes.start, because Engine.reset inside it sets the seed to 0; the seed
		// command replaces this for a repeatable run.
		UnityEngine.Random.seed = Environment.TickCount;
		// This frame runs the Logo scene's Start and OnGUI, so the first printout already shows
		// what it draws.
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

	/// <summary>
	/// Invariant culture, so 0.5 parses the same under any machine locale.
	/// </summary>
	static float number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>Carries out one command; false when the program should stop.</summary>
	static bool run(string line)
	{
		// The line is trimmed and not empty, so w[0] exists; rest keeps everything after the
		// command word, inner spaces included, for tooltips, typed text and scene names.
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
					// The words after the type are rejoined with single spaces, so a string value
					// may hold spaces; with exactly three words the value is empty, which int and
					// float reject, and with fewer the indexing or the negative count throws.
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
					// The extra frame runs the new scene's Start and OnGUI before the printout, as
					// Main does for Logo.
					Engine.frame();
					break;
				case "screen":
					foreach (GUI.Drawn d in GUI.screen) Console.WriteLine("  " + d);
					seen();
					break;
				case "seed": UnityEngine.Random.seed = (int)number(w[1]); break;
				case "pause": Engine.sendToAll("OnApplicationPause"); break;
				case "quit":
					Engine.sendToAll("OnApplicationQuit");
					// The preferences are listed here because returning false ends Main's loop
					// with no further printout.
					foreach (string p in PlayerPrefs.list()) Console.WriteLine("  " + p);
					return false;
				default: Console.WriteLine(help); break;
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
		{
			// Missing arguments, unparsable numbers and short pref commands land here; any other
			// exception leaves run and ends the program.
			Console.WriteLine("bad command: " + line + "\n" + help);
		}
		return true;
	}

	static float dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }

	/// <summary>The renderer's part, as text: each collider in the main camera's view, by its tag (its
	/// name where untagged), with its bounds in screen pixels, y down, as click takes them.</summary>
	static void seen()
	{
		Camera cam = Camera.mainCamera;
		if (cam == null) return;
		Vector3 right = cam.transform.rotation * new Vector3(1, 0, 0), up = cam.transform.rotation * new Vector3(0, 1, 0);
		// The view's height and width in world units: orthographicSize 10 on a 640x960 screen
		// gives h 20 and w 13.33.
		float h = 2 * cam.orthographicSize, w = h * Screen.width / Screen.height;
		foreach (Collider c in Engine.findAll<Collider>())
		{
			if (c.gameObject.dying) continue;
			Bounds b = c.bounds;
			float x1 = float.MaxValue, y1 = float.MaxValue, x2 = float.MinValue, y2 = float.MinValue;
			// The eight corners of the bounds, picked by the three low bits of i, are projected,
			// and their extremes give the on-screen rectangle.
			for (int i = 0; i < 8; i++)
			{
				Vector3 p = new Vector3((i & 1) == 0 ? b.min.x : b.max.x, (i & 2) == 0 ? b.min.y : b.max.y, (i & 4) == 0 ? b.min.z : b.max.z) - cam.transform.position;
				// x grows rightward from the left edge and y is flipped to grow downward; a corner
				// 10 units above the camera along up gives y = (0.5 - 10/20) * 960 = 0, the top
				// edge.
				float x = (dot(p, right) / w + 0.5f) * Screen.width, y = (0.5f - dot(p, up) / h) * Screen.height;
				x1 = Math.Min(x1, x);
				x2 = Math.Max(x2, x);
				y1 = Math.Min(y1, y);
				y2 = Math.Max(y2, y);
			}
			// Only rectangles wholly off screen are skipped; one partly visible is printed
			// unclipped.
			if (x2 < 0 || x1 > Screen.width || y2 < 0 || y1 > Screen.height) continue;
			Console.WriteLine("  seen " + (c.tag == "Untagged" ? c.gameObject.name : c.tag) + " " + new Rect(x1, y1, x2 - x1, y2 - y1));
		}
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
		// Keeps the counter within the log when the log is shorter than what was shown, as after
		// it is cleared.
		if (logShown > Engine.log.Count) logShown = Engine.log.Count;
	}
}
