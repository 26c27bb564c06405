/// <summary>
/// Loads a level by scene name for the play and restart buttons, the same way as CustomLevelLoader.
/// </summary>
public static class CustomInfoLevelLoader {

	public static void LoadLevel(string name) {
		CustomLevelLoader.LoadLevel(name);
	}
}
