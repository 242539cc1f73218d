// The scene "LocalCoopSetup": the setup screen's texts, choices, name box, onscreen keyboard, sounds and camera.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static GameAssets;

public static class CoopSetupScene
{
	/// <summary>
	/// Each part is a new GameObject from GameAssets' helpers, stored in the LocalCoopSetup field
	/// for its role. The choices, texts and input box hang under MainMenu, the columns, block and
	/// wall containers and sounds hang under the LocalCoopSetup object, and the camera sits at the
	/// root.
	/// </summary>
	public static void Build()
	{
		Camera cam = Add<Camera>("Main Camera", null, "MainCamera");
		LocalCoopSetup s = Add<LocalCoopSetup>("LocalCoopSetup");
		Transform t = s.transform;
		// The shaker sits on the camera's object but starts disabled, so it does nothing until
		// some code enables it.
		s.cameraShaker = cam.gameObject.AddComponent<LocalCoopSetupCameraShaker>();
		s.cameraShaker.enabled = false;
		s.mainMenu = Obj("MainMenu", t);
		Transform m = s.mainMenu.transform;
		s.columnsContainer = Obj("Columns", t);
		s.title = Text("Title", m);
		s.title.text = "Local Co-op Setup";
		s.directive = Text("Directive", m);
		GUIText[] c = { s.choice0 = Text("Choice0", m), s.choice1 = Text("Choice1", m), s.choice2 = Text("Choice2", m), s.choice3 = Text("Choice3", m) };
		// Each choice gets a child GUIText named TextShadow; no field holds it, so it can only be
		// reached through the choice's transform.
		foreach (GUIText g in c) Text("TextShadow", g.transform);
		s.choiceGlow = Texture("ChoiceGlow", m);
		s.buttonToPress = Text("ButtonToPress", m);
		s.connectedGamepads = Text("ConnectedGamepads", m);
		s.consoleInstructionText = Text("ConsoleInstruction", m);
		s.inputBox = Obj("InputBox", m);
		s.inputBoxInput = Text("Input", s.inputBox.transform);
		s.leftBlockContainer = Obj("LeftBlocks", t);
		s.rightBlockContainer = Obj("RightBlocks", t);
		s.leftWallTileContainer = Obj("WallTiles", Obj("Walls", t).transform);
		s.errorSound = Sound("Error", t); s.confirmSound = Sound("Confirm", t); s.escapeSound = Sound("Escape", t);
		s.keyDownSound = Sound("KeyDown", t); s.letsPlay = Sound("LetsPlay", t); s.music = Sound("Music", t);
		// KeyCode runs from A to Z and from Alpha0 to Alpha9 without gaps, so the two loops add 36
		// codes: 26 letters, then 10 digits, and no Space.
		for (KeyCode k = KeyCode.A; k <= KeyCode.Z; k++) s.inputKeyCodes.Add(k);
		for (KeyCode k = KeyCode.Alpha0; k <= KeyCode.Alpha9; k++) s.inputKeyCodes.Add(k);
		s.onscreenKeyboard = Keyboard(s, m);
	}

	// Rows of keys; a key's neighbours are the keys beside it and the key at the same place (or the row's last) above and below.
	static OnscreenKeyboard Keyboard(LocalCoopSetup s, Transform parent)
	{
		OnscreenKeyboard k = Add<OnscreenKeyboard>("OnscreenKeyboard", parent);
		k.localCoopSetup = s;
		// Keys are added row by row, so keys holds 9 + 9 + 8 + 5 = 31 entries in reading order.
		k.keys = new List<OnscreenKeyboardKey>();
		string[][] rows = { new[] { "a", "b", "c", "d", "e", "f", "g", "h", "i" }, new[] { "j", "k", "l", "m", "n", "o", "p", "q", "r" },
			new[] { "s", "t", "u", "v", "w", "x", "y", "z" }, new[] { "Capslock", "Space", "Backspace", "Cancel", "Done" } };
		var grid = new List<List<OnscreenKeyboardKey>>();
		foreach (string[] row in rows)
		{
			var r = new List<OnscreenKeyboardKey>();
			foreach (string n in row)
			{
				// A one-letter label is upper-cased only in the object name, e.g. "KeyboardKey A",
				// while its text stays "a".
				OnscreenKeyboardKey key = Add<OnscreenKeyboardKey>("KeyboardKey " + (n.Length == 1 ? n.ToUpper() : n), k.transform);
				key.gameObject.AddComponent<Image>();
				key.text = Add<Text>("Text", key.transform);
				key.text.text = n;
				// Left and right links stay inside a row and do not wrap, so each row's first key
				// has no keyLeft and its last key has no keyRight.
				if (r.Count > 0) { key.keyLeft = r[r.Count - 1]; r[r.Count - 1].keyRight = key; }
				r.Add(key);
				k.keys.Add(key);
			}
			grid.Add(r);
		}
		for (int y = 0; y < grid.Count; y++)
			for (int x = 0; x < grid[y].Count; x++)
			{
				// Mathf.Min clamps to the shorter row: above Done (row 3, x = 4) is w, and below z
				// (row 2, x = 7) is index min(7, 4) = 4, which is Done. The first row gets no
				// keyAbove and the last row no keyBelow.
				if (y > 0) grid[y][x].keyAbove = grid[y - 1][Mathf.Min(x, grid[y - 1].Count - 1)];
				if (y < grid.Count - 1) grid[y][x].keyBelow = grid[y + 1][Mathf.Min(x, grid[y + 1].Count - 1)];
			}
		// currentKey starts on a, and the keyboard is built inactive.
		k.currentKey = grid[0][0];
		k.gameObject.SetActive(false);
		return k;
	}
}
