using UnityEngine;

/// <summary>
/// The scenes by the names the game loads, each made by its builder (what a scene file would hold).
/// </summary>
public static class Scenes
{
	public const string Boot = "Boot";

	public static void RegisterAll()
	{
		Engine.RegisterScene(Boot, BootScene.Build);
		Engine.RegisterScene("Loading", BootScene.BuildLoadingOnly);
		Engine.RegisterScene("HomeScene", HomeScene.Build);
		Engine.RegisterScene("LevelSelectChallenge", LevelSelectScene.BuildChallenge);
		Engine.RegisterScene("LevelSelectArcade", LevelSelectScene.BuildArcade);
		Engine.RegisterScene("GameScene", GameScene.Build);
		Engine.RegisterScene("MapEditor", MapEditorScene.Build);
		Engine.RegisterScene("WorldMap", WorldMapScene.Build);
		Engine.RegisterScene("LevelPositions", LevelPositionsScene.Build);
		Engine.RegisterScene("UIExample", UIExampleScene.Build);
	}
}
