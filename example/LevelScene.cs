using UnityEngine;

public static class LevelScene
{
	public static void MakePrefabs() { }
	public static void Build() { }
}
