using UnityEngine;

/// <summary>
/// The scenes of the game as the Unity editor would hold them, built in code: the main menu and one
/// hunting level. Register them after each Host.Reset (the prefabs live until the next reset).
/// </summary>
public static class GameScenes
{
	public const string Menu = "MainMenu";
	public const string Level = "Forest";

	public static void Register()
	{
		LevelScene.MakePrefabs();
		Host.RegisterScene(Menu, MenuScene.Build);
		Host.RegisterScene(Level, LevelScene.Build);
	}
}
