/*
 * Gives each test a fresh game: the game assembly's static fields are put back to their starting
 * values, console output is captured, the engine is reset onto a new temporary folder, the scenes
 * are registered and the random seed is fixed. Helpers load scenes, enter the map or a stage, read
 * labels and wait on conditions. Dispose restores the console, deletes the folder and fails the
 * test if the engine recorded errors. Tests run one at a time because the statics and Console are
 * shared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// A fresh data folder and a fresh world for each test, played through the example's scenes.
public class World : IDisposable {
	/// <summary>
	/// The snapshot is taken only once, when the first World is built, before any test has changed
	/// a static.
	/// </summary>
	static Dictionary<FieldInfo, object> statics;
	readonly StringWriter output = new StringWriter ();
	readonly TextWriter console = Console.Out;
	/// <summary>
	/// Each instance gets its own folder name from a new Guid.
	/// </summary>
	readonly string folder = Path.Combine (Path.GetTempPath (), "eggs-" + Guid.NewGuid ().ToString ("N"));

	public World () {
		// The game's static fields as the program starts.
		if (statics == null) {
			statics = typeof (GameScene).Assembly.GetTypes ()
				.SelectMany (t => t.GetFields (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				.Where (f => !f.IsLiteral && !f.IsInitOnly)
				.ToDictionary (f => f, f => f.GetValue (null));
		}
		foreach (KeyValuePair<FieldInfo, object> pair in statics) {
			// The restore puts back the same list objects that earlier tests may have filled,
			// which is why they are then emptied.
			pair.Key.SetValue (null, pair.Value);
			(pair.Value as IList)?.Clear ();
		}
		Console.SetOut (output);
		Engine.Reset (folder);
		Scenes.Register ();
		UnityEngine.Random.InitState (1);
	}

	public string Output { get { return output.ToString (); } }

	public void Load (string scene) {
		Engine.LoadScene (scene);
		Engine.Run (0.1f);
	}

	// The map after an earlier launch's consent.
	public void Map () {
		// This sets the consent key as a previous launch would have, so the logo scene goes on to
		// the map.
		PlayerPrefs.SetInt ("is_privacy_policy_20180522_agree", 1);
		Load ("LogoScene");
		Engine.Run (0.1f);
	}

	public void Stage (int stage_id) {
		Map ();
		Assert.True (Player.Press ("stage_" + stage_id + "/button"));
		Engine.Run (0.1f);
	}

	// Enters a stage with each seed in turn until the condition holds.
	public void StageWhere (int stage_id, Func<bool> condition) {
		// Up to 300 seeds are tried before the test fails.
		for (int seed = 0; seed < 300; seed++) {
			UnityEngine.Random.InitState (seed);
			Stage (stage_id);
			if (condition ()) {
				return;
			}
		}
		Assert.Fail ("no seed gave the wanted game");
	}

	public static string Text (string name) {
		return Player.Find (name)?.GetComponent<tk2dTextMesh> ().text;
	}

	public static bool Shown (string name) {
		return Player.Find (name) != null;
	}

	public static T Get<T> (string name) where T : class {
		return GameObject.Find (name).GetComponent<T> ();
	}

	public static bool WaitFor (Func<bool> condition, float seconds) {
		// Each step counts as one frame_time toward the limit. The result is the condition checked
		// once more after the loop.
		for (float t = 0; t < seconds && !condition (); t += Engine.frame_time) {
			Engine.Step ();
		}
		return condition ();
	}

	public void Dispose () {
		Console.SetOut (console);
		if (Directory.Exists (folder)) {
			Directory.Delete (folder, true);
		}
		// This check runs after cleanup, so the folder is removed even when it fails.
		Assert.Empty (Engine.errors);
	}
}
