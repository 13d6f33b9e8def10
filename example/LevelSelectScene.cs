using System.Collections.Generic;
using MadLevelManager;
using UnityEngine;

/// <summary>
/// The level-select scenes (Challenge, Arcade): the map with its level buttons, spawned near the
/// camera by LevelSelectButtonSpawner from a LevelConfigDatabase of the shipped levels (those of the
/// mode in the Mad Level list), the camera that drags over the map, the back and more-app buttons.
/// Spawned buttons keep the prefab's name, so the scene names their pressable parts "Level N" (OnSelect)
/// and "Info N" (ShowInfo: the level-info popup of an open level).
/// </summary>
public static class LevelSelectScene
{
	const float Spacing = 2;
	static LevelSelectButton buttonTemplate;

	public static void BuildChallenge()
	{
		Build(LevelSelectButtonSpawner.GameMode.Challenge);
	}

	public static void BuildArcade()
	{
		Build(LevelSelectButtonSpawner.GameMode.Arcade);
	}

	static void Build(LevelSelectButtonSpawner.GameMode mode)
	{
		Persistent.Ensure();

		LevelConfigDatabase database = Make.Add<LevelConfigDatabase>("LevelDatabase");
		database.data = ShippedLevels(mode);
		float top = 0;
		foreach (LevelSelectData d in database.data)
			top = System.Math.Max(top, d.position.y);

		Transform map = Make.Obj("Map").transform;
		Make.Sprite("Background", map, "map_" + mode.ToString().ToLowerInvariant());
		Transform buttonsRoot = Make.Obj("Buttons", map).transform;
		buttonsRoot.gameObject.AddComponent<LevelButtonNames>();
		Transform cloud = Make.Sprite("Cloud", map, "cloud").transform;
		cloud.localPosition = new Vector3(0, top + 5, 0);
		Transform avatar = Make.Sprite("Avatar", map, "avatar").transform;

		Camera cam = Make.MainCamera();
		MapLevelSelectController scroller = cam.gameObject.AddComponent<MapLevelSelectController>();
		scroller.minCam = 0;
		scroller.cloud = cloud;
		scroller.dragging = 0.9f;

		LevelSelectButtonSpawner spawner = Make.Add<LevelSelectButtonSpawner>("Spawner", cam.transform);
		spawner.transform.localPosition = Vector3.zero;
		spawner.selectedGameMode = mode;
		spawner.database = database;
		spawner.buttonPrefab = ButtonTemplate();
		spawner.buttonsRoot = buttonsRoot;
		spawner.scrollAreaRoot = map;
		spawner.mapCamera = cam;
		spawner.avatar = avatar;
		spawner.areaOfEffect = 8;
		spawner.minUpdateRange = 1;

		LevelSelectSceneController controller = Make.Add<LevelSelectSceneController>("SceneController");
		controller.moreAppButton = Make.Button("MoreApp", controller.transform, controller, "ShowMoreApp").gameObject;
		controller.moreAppView = Make.Obj("MoreAppView", controller.transform, false);
		Make.Sprite("Panel", controller.moreAppView.transform, "moreapp_panel");
		Make.Button("Back", controller.transform, controller, "ReturnHome");
	}

	/// <summary>One entry per level of the mode in the Mad Level list ("Challenge N" / "Arcade N"), zigzagging up the map.</summary>
	public static List<LevelSelectData> ShippedLevels(LevelSelectButtonSpawner.GameMode mode)
	{
		List<LevelSelectData> data = new List<LevelSelectData>();
		string prefix = mode + " ";
		foreach (MadLevel.Entry e in MadLevel.Levels)
		{
			if (e.type != MadLevel.Type.Level || !e.name.StartsWith(prefix) || !int.TryParse(e.name.Substring(prefix.Length), out int id))
				continue;
			int k = data.Count;
			data.Add(new LevelSelectData
			{
				levelID = id,
				position = new Vector3(k % 2 == 0 ? -1.5f : 1.5f, k * Spacing, 0),
				requiredLevels = new List<int>(),
			});
		}
		return data;
	}

	/// <summary>The level button prefab (kept under the inactive templates root): lock/open sprite, three stars, the number.</summary>
	static LevelSelectButton ButtonTemplate()
	{
		if (buttonTemplate != null)
			return buttonTemplate;
		GameObject go = Make.Template("LevelSelectButton");
		LevelSelectButton button = go.AddComponent<LevelSelectButton>();
		button.buttonSprite = Make.Sprite("Sprite", go.transform, "lock");
		button.star1 = Make.Sprite("Star1", go.transform, "star-2");
		button.star2 = Make.Sprite("Star2", go.transform, "star-2");
		button.star3 = Make.Sprite("Star3", go.transform, "star-2");
		button.star1.transform.localPosition = new Vector3(-0.4f, -0.6f, 0);
		button.star2.transform.localPosition = new Vector3(0, -0.7f, 0);
		button.star3.transform.localPosition = new Vector3(0.4f, -0.6f, 0);
		button.textLevelName = Make.Text("Label", go.transform);
		Make.Button("Select", go.transform, button, "OnSelect");
		Make.Button("Info", go.transform, button, "ShowInfo").transform.localPosition = new Vector3(0.8f, 0.5f, 0);
		return buttonTemplate = button;
	}
}

/// <summary>Names each spawned button's pressable parts after its level ("Level 3", "Info 3") once it has one.</summary>
public class LevelButtonNames : MonoBehaviour
{
	void LateUpdate()
	{
		foreach (LevelSelectButton b in GetComponentsInChildren<LevelSelectButton>())
			foreach (tk2dUIItem item in b.GetComponentsInChildren<tk2dUIItem>())
				item.name = (item.SendMessageOnClickMethodName == "ShowInfo" ? "Info " : "Level ") + b.currentID;
	}
}
