// The player's hands: looking at the screen, pressing buttons, tapping objects, the back key and waiting.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using HedgehogTeam.EasyTouch;

public static class Player {
	// An object is on screen when it is active in the hierarchy and its world |x| is below 3.5.
	public static bool OnScreen (GameObject go) {
		return go.activeInHierarchy && Math.Abs (go.transform.position.x) < 3.5f;
	}

	/// <summary>
	/// Returns the first object in Engine.objects whose path ends in name, that is on screen and
	/// that passes match when one is given. Gives null when none does, so of two matching objects
	/// only the earlier can be reached.
	/// </summary>
	public static GameObject Find (string name, Func<GameObject, bool> match = null) {
		return Engine.objects.FirstOrDefault (o => o.PathEndsIn (name) && OnScreen (o) && (match == null || match (o)));
	}

	public static List<string> Look () {
		List<string> lines = new List<string> ();
		foreach (GameObject go in Engine.objects.Where (OnScreen).ToArray ()) {
			string line = go.Path ();
			tk2dTextMesh label = go.GetComponent<tk2dTextMesh> ();
			tk2dBaseSprite sprite = go.GetComponent<tk2dBaseSprite> ();
			// Counts as pressable with an enabled tk2dButton or any tk2dUIItem, the same two kinds
			// that Press looks for.
			bool pressable = (go.GetComponent<tk2dButton> ()?.enabled ?? false) || go.GetComponent<tk2dUIItem> () != null;
			if (pressable) {
				line += " <button>";
			}
			if (sprite != null && !string.IsNullOrEmpty (sprite.sprite_name)) {
				line += " [" + sprite.sprite_name + "]";
			}
			if (label != null && label.text.Length > 0) {
				line += " \"" + label.text.Replace ("\n", "\\n") + "\"";
			}
			// An object that gained no button mark, sprite name or text keeps its bare path and is
			// left out of the listing.
			if (line != go.Path ()) {
				lines.Add (line);
			}
		}
		return lines;
	}

	public static bool Press (string name) {
		GameObject go = Find (name, o => o.GetComponent<tk2dButton> () != null || o.GetComponent<tk2dUIItem> () != null);
		// A tk2dButton is used first. Only when there is none does ?? fall through to the
		// tk2dUIItem, which the match passed to Find then guarantees is present.
		bool pressed = go != null && (go.GetComponent<tk2dButton> ()?.Press () ?? go.GetComponent<tk2dUIItem> ().Click ());
		if (!pressed) {
			Console.WriteLine ((go == null ? "not on screen: " : "cannot be pressed now: ") + name);
		}
		// The engine runs 0.15 s even after a failed press, so each press command moves game time
		// on by the same amount.
		Engine.Run (0.15f);
		return pressed;
	}

	// Touches 0.1 s apart, dx right of the object's centre.
	public static bool Tap (string name, int count = 1, float dx = 0) {
		GameObject go = Find (name);
		if (go == null) {
			Console.WriteLine ("not on screen: " + name);
			return false;
		}
		// Each touch is followed by two engine steps. The loop stops early once Engine.quit is
		// set, yet true is still returned.
		for (int i = 0; i < count && !Engine.quit; i++) {
			EasyTouch.Touch (go, go.transform.position + new Vector3 (dx, 0, 0));
			Engine.Step ();
			Engine.Step ();
		}
		return true;
	}

	public static void Back () {
		Engine.PressKey (KeyCode.Escape);
		Engine.Run (0.15f);
	}

	public static void Wait (float seconds) {
		Engine.Run (seconds);
	}

	// One command line; false when it is not a command.
	public static bool Command (string line) {
		string[] words = line.Trim ().Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			// A blank line does nothing but counts as a command, so no help text follows it.
			return true;
		}
		float Number (int i, float fallback) {
			// A missing word gives the fallback, and a word that is not a number makes float.Parse
			// throw out of Command.
			return words.Length > i ? float.Parse (words[i], CultureInfo.InvariantCulture) : fallback;
		}
		switch (words[0]) {
		case "look":
			Look ().ForEach (Console.WriteLine);
			return true;
		case "press":
			// | binds tighter than &&, so Press always runs when a name is given and the result is
			// true whatever Press returned. Only "press" with no name gives false and the help
			// text.
			return words.Length > 1 && Press (words[1]) | true;
		case "tap":
			// The cast truncates the count: "tap egg 2.7 0.5" taps egg twice, 0.5 right of its
			// centre.
			return words.Length > 1 && Tap (words[1], (int)Number (2, 1), Number (3, 0)) | true;
		case "back":
			Back ();
			return true;
		case "wait":
			Wait (Number (1, 1));
			return true;
		}
		return false;
	}
}
