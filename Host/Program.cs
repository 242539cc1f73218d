// The start: does the engine's part (loads a scene, runs frames, feeds keys) and reads commands from standard input.
using System;
using UnityEngine;

/// <summary>
/// Registers the assets and loads a scene. It then turns each line read from standard input into
/// key states and a number of simulated frames.
/// </summary>
static class Program
{
	/// <summary>
	/// The fixed step is one sixtieth of a second, and every wait is rounded to whole steps of this
	/// length.
	/// </summary>
	const float Frame = 1 / 60f;

	static void Main(string[] args)
	{
		GameAssets.Register();
		// The first argument names the scene to load; with no arguments, Dungeon-Day14 loads.
		Application.LoadLevel(args.Length > 0 ? args[0] : "Dungeon-Day14");
		// Runs one frame so the loaded scene starts before the first command is read.
		Run(Frame);
		string line;
		// The loop ends at the end of input or as soon as the game asks to quit.
		while (!StandIn.QuitRequested && (line = Console.ReadLine()) != null)
		{
			// Splits the line into the command word and the rest, at most two parts. A blank line
			// yields no parts and is skipped.
			string[] w = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			string arg = w.Length > 1 ? w[1].Trim() : "";
			switch (w[0])
			{
				case "wait": if (float.TryParse(arg, out float s)) Run(s); else Refuse(line); break;
				case "press": Press(arg, line); break;
				case "hold": case "release": if (Enum.TryParse(arg, out KeyCode k)) StandIn.SetKey(k, w[0] == "hold"); else Refuse(line); break;
				case "type":
					// Case is folded to upper, and only spaces, digits and letters are tapped,
					// each for two frames. "a1" taps A, then Alpha1, because these KeyCode values
					// are consecutive.
					foreach (char c in w.Length > 1 ? w[1].ToUpperInvariant() : "")
						if (c == ' ' || c >= '0' && c <= '9' || c >= 'A' && c <= 'Z') Tap(c == ' ' ? KeyCode.Space : c <= '9' ? KeyCode.Alpha0 + (c - '0') : KeyCode.A + (c - 'A'));
					break;
				case "show": Show(); break;
				default: Refuse(line); break;
			}
		}
	}

	static void Refuse(string line) => Console.WriteLine("Unknown command: " + line);

	static void Press(string arg, string line)
	{
		string[] a = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float s = Frame;
		// A bad key name or duration refuses the whole command. With no duration given, the key is
		// held for one frame.
		if (a.Length == 0 || !Enum.TryParse(a[0], out KeyCode key) || a.Length > 1 && !float.TryParse(a[1], out s)) { Refuse(line); return; }
		StandIn.SetKey(key, true);
		// A zero or negative duration still holds the key for one frame.
		Run(Math.Max(s, Frame));
		StandIn.SetKey(key, false);
		// Runs one more frame so the game sees the key go up.
		Run(Frame);
	}

	static void Tap(KeyCode key)
	{
		StandIn.SetKey(key, true);
		Run(Frame);
		StandIn.SetKey(key, false);
		Run(Frame);
	}

	static void Run(float seconds)
	{
		// The frame count is seconds divided by Frame, rounded, with a minimum of 1. "wait 0.5"
		// runs 30 frames and "wait 0.001" runs one.
		for (int n = Math.Max(1, (int)Math.Round(seconds / Frame)); n > 0 && !StandIn.QuitRequested; n--)
			StandIn.RunFrame(Frame);
	}

	static void Show()
	{
		// Prints every enabled text with content, first GUIText and then UI Text, as "name: text".
		// It then prints each hero's position.
		foreach (GUIText t in UnityEngine.Object.FindObjectsOfType<GUIText>())
			if (t.enabled && !string.IsNullOrEmpty(t.text)) Console.WriteLine(t.name + ": " + t.text);
		foreach (UnityEngine.UI.Text t in UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>())
			if (t.enabled && !string.IsNullOrEmpty(t.text)) Console.WriteLine(t.name + ": " + t.text);
		foreach (Hero h in UnityEngine.Object.FindObjectsOfType<Hero>())
			Console.WriteLine("Hero " + h.name + " at " + h.transform.position);
	}
}
