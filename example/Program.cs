// Starts the game at LogoScene and turns typed commands into the player's actions.
using System;
using UnityEngine;

public static class Program {
	public static void Main (string[] args) {
		Engine.Reset (args.Length > 0 ? args[0] : "saves");
		Scenes.Register ();
		Engine.LoadScene ("LogoScene");
		Engine.Run (0.1f);
		string line;
		while (!Engine.quit && (line = Console.ReadLine ()) != null) {
			Console.WriteLine ("> " + line);
			if (!Player.Command (line)) {
				Console.WriteLine ("commands: look | press NAME | tap NAME [COUNT] [DX] | back | wait SECONDS");
			}
		}
	}
}
