using UnityEngine;

/// <summary>
/// The scenes of the game as the Unity editor would hold them, built in code: the main menu, the
/// hunting level, the zombie level and the tutorial level. Register them after each Host.Reset (the
/// prefabs live until the next reset).
/// </summary>
public static class GameScenes
{
	public const string Menu = "MainMenu";
	public const string Level = "Forest";
	public const string Zombies = "Zombies";
	public const string Tutorial = "Tutorial";

	public static void Register()
	{
		LevelScene.MakePrefabs();
		Host.Build(ZombieScene.MakePrefabs);
		Host.RegisterScene(Menu, MenuScene.Build);
		Host.RegisterScene(Level, LevelScene.Build);
		Host.RegisterScene(Zombies, ZombieScene.Build);
		Host.RegisterScene(Tutorial, TutorialScene.Build);
	}
}
