using UnityEngine;

/// <summary>
/// Thin layer over PlayerPrefs for the game's saved values; a bool is kept as the int 1 or 0, and a
/// key never written reads as false.
/// </summary>
public static class PlayerPrefsHelper {

	public static int GetInt(string key, int defaultValue) {
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public static void SetInt(string key, int value) {
		PlayerPrefs.SetInt(key, value);
	}

	public static float GetFloat(string key) {
		return PlayerPrefs.GetFloat(key, 0f);
	}

	public static float GetFloat(string key, float defaultValue) {
		return PlayerPrefs.GetFloat(key, defaultValue);
	}

	public static void SetFloat(string key, float value) {
		PlayerPrefs.SetFloat(key, value);
	}

	public static string GetString(string key, string defaultValue) {
		return PlayerPrefs.GetString(key, defaultValue);
	}

	public static void SetString(string key, string value) {
		PlayerPrefs.SetString(key, value);
	}

	public static bool GetBool(string key) {
		return PlayerPrefs.GetInt(key, 0) != 0;
	}

	public static void SetBool(string key, bool value) {
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}
}
