// The start: does the engine's part (scenes, frames, input) and runs the game's own code. See README.
using System;
using System.Globalization;
using System.Linq;
using iGUI;
using UnityEngine;

public static class Program {
	/// <summary>
	/// The first argument names the scene, DressingRoom by default; commands are then read from
	/// standard input one line at a time until input ends or a quit.
	/// </summary>
	public static void Main (string[] args) {
		Open(args.Length > 0 ? args[0] : "DressingRoom");
		string line;
		while ((line = Console.ReadLine()) != null && Command(line)) {}
	}

	// Registers the scenes' builders and loads the first scene, as the player does on launch.
	public static void Open (string scene) {
		// Invariant culture makes float.Parse read a dot as the decimal point, both in typed
		// commands and in the DressingRoom layout.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Host.Reset();
		Screen.SetResolution(1024, 768, true);
		Host.RegisterScene("DressingRoom", DressingRoomScene.Build);
		// Every SceneType but GenDressingRoom is registered under its enum name with
		// StageScene.Build; DressingRoom is registered by name above.
		foreach (SceneType type in Enum.GetValues(typeof(SceneType)))
			if (type != SceneType.GenDressingRoom) Host.RegisterScene(type.ToString(), StageScene.Build);
		Host.RegisterScene("TestHarnessPC", TestHarnessScene.Build);
		Host.RegisterScene("SplashScreen", SplashScreenScene.Build);
		Host.RegisterScene("Photoshop", PhotoshopScene.Build);
		Host.LoadScene(scene);
		Host.Wait(1);
	}

	static Vector2 Point (string[] words, int i) { return new Vector2(float.Parse(words[i]), float.Parse(words[i + 1])); }

	// Runs one typed command; false on quit.
	public static bool Command (string line) {
		string[] words = line.Trim().Split(' ');
		Console.WriteLine("> " + line.Trim());
		switch (words[0]) {
		case "quit": return false;
		case "wait": Host.Wait(float.Parse(words[1])); return true;
		case "click": {
			iGUIElement element = Element(words[1]);
			// A checkbox group with an index clicks that option, and other elements get Click(); a
			// null element counts as not clicked and has already been reported by Element.
			bool clicked = element is iGUICheckboxGroup group && words.Length > 2 ? group.Click(int.Parse(words[2])) : element != null && element.Click();
			if (element != null && !clicked) Console.WriteLine("Host: " + words[1] + " is not shown");
			break;
		}
		case "type":
			if (Element(words[1]) is iGUITextfield field && !field.Type(string.Join(" ", words.Skip(2)))) Console.WriteLine("Host: " + words[1] + " is not shown");
			break;
		case "slide":
			if (Element(words[1]) is iGUIFloatHorizontalSlider slider && !slider.Slide(float.Parse(words[2]))) Console.WriteLine("Host: " + words[1] + " is not shown");
			break;
		case "tap":
			// guiClick gets y measured down from the top, so on a screen 768 high, tap 100 200
			// gives (100, 568), while OnTap gets the point as typed.
			Host.guiClick = new Vector2(Point(words, 1).x, Screen.height - Point(words, 1).y);
			Host.Send("OnTap", Point(words, 1));
			break;
		case "doubletap": Host.Send("OnDoubleTap", Point(words, 1)); break;
		case "drag": {
			Vector2 from = Point(words, 1), to = Point(words, 3), at = from;
			Host.Send("OnDragBegin", from, from);
			// Five equal steps with a Host.Frame after each; OnDragMove gets each point and its
			// change since the last, so a drag from 0 0 to 100 0 moves by (20, 0) five times.
			for (int i = 1; i <= 5; i++) {
				Vector2 next = Vector2.Lerp(from, to, i / 5f);
				Host.Send("OnDragMove", next, next - at);
				at = next;
				Host.Frame();
			}
			Host.Send("OnDragEnd", to);
			break;
		}
		case "drag2": Host.Send("OnTwoFingerDragMove", Point(words, 1), Point(words, 3)); break;
		case "pinch": Host.Send("OnPinchMove", Point(words, 1), Point(words, 3), float.Parse(words[5])); break;
		default: Console.WriteLine("Host: unknown command " + words[0]); return true;
		}
		Host.Wait(0.2f);
		return true;
	}

	static bool Shown (iGUIElement e) {
		// Walks from e up through its containers; the element or any container with enabled false
		// makes it hidden.
		for (; e; e = e.container) if (!e.enabled) return false;
		return true;
	}

	static iGUIElement Element (string name) {
		// A name can stand in several lists (the outfits of each character type): the shown one is meant.
		iGUIElement element = UnityEngine.Object.FindObjectsOfType<iGUIElement>().Where(e => e.name == name).OrderBy(e => !Shown(e)).FirstOrDefault();
		if (element == null) Console.WriteLine("Host: no element " + name);
		return element;
	}
}
