// Stand-in for Easy Save 2 (ES2): typed values kept through the PlayerPrefs store.
using System;
using System.Globalization;
using UnityEngine;

public static class ES2 {
	const string prefix = "es2/";

	public static bool Exists (string key) {
		return PlayerPrefs.HasKey (prefix + key);
	}

	public static T Load<T> (string key) {
		return (T)Convert.ChangeType (PlayerPrefs.GetString (prefix + key), typeof (T), CultureInfo.InvariantCulture);
	}

	public static void Save<T> (T value, string key) {
		PlayerPrefs.SetString (prefix + key, Convert.ToString (value, CultureInfo.InvariantCulture));
	}
}
