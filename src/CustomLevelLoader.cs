using UnityEngine.SceneManagement;

/// <summary>
/// Loads a level by scene name or build index through the scene manager. The next level's NGameMenu
/// reads NeedPause (then clears it) and AppPause after the load; both stay false unless set.
/// </summary>
public static class CustomLevelLoader {

	public static bool NeedPause;
	public static bool AppPause;

	public static void LoadLevel(string name) {
		SceneManager.LoadScene(name);
	}

	public static void LoadLevel(int index) {
		SceneManager.LoadScene(index);
	}
}
