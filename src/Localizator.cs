using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Static string table read from the text asset Resources/Localization, one "key=value" per line.
/// The value is everything after the first '=', kept as written (a trailing space too); blank lines
/// and lines starting with '#' are skipped. An unknown key comes back unchanged.
/// </summary>
public static class Localizator {

	private static Dictionary<string, string> strings = new Dictionary<string, string>();

	private static bool inited;
	public static bool isInited{ get{return inited;}}

	/// <summary>
	/// Reads the table again on every call. A missing asset is logged and leaves the table empty,
	/// but still counts as inited so the screens waiting for it go on.
	/// </summary>
	public static void Init() {
		strings.Clear();
		TextAsset asset = Resources.Load<TextAsset>("Localization");
		if (asset == null) {
			Debug.LogError("Localizator: text asset Resources/Localization not found");
		}
		else {
			string[] lines = asset.text.Split('\n');
			for (int i = 0; i < lines.Length; i++) {
				string line = lines[i].TrimEnd('\r');
				if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) {
					continue;
				}
				int eq = line.IndexOf('=');
				if (eq <= 0) {
					Debug.LogWarning("Localizator: line without key=value: " + line);
					continue;
				}
				strings[line.Substring(0, eq).Trim()] = line.Substring(eq + 1);
			}
		}
		inited = true;
	}

	public static string GetString(string key) {
		string value;
		if (key != null && strings.TryGetValue(key, out value)) {
			return value;
		}
		return key;
	}
}
