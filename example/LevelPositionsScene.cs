// The level-positions scene: a tool that places the level markers of the challenge map (MapSelectHelper):
// the markers from the shipped positions, the touch area, next / previous, and an auto-add switch.
using UnityEngine;

/// <summary>
/// Camera orthographic 5 (128 pixels a unit on 720 x 1280). The touch area covers world x -2.8..2.8,
/// y -3.5..4.5 (screen y 192..1216); holding the mouse there moves the current marker, releasing there
/// goes to the next one. Markers sit as on the challenge level-select map, from y -3 (marker 1) upwards.
/// </summary>
public static class LevelPositionsScene
{
	static MapSelectMarker markerTemplate;

	public static void Build()
	{
		Make.MainCamera();

		LevelConfigDatabase database = Make.Add<LevelConfigDatabase>("LevelDatabase");
		database.data = LevelSelectScene.ShippedLevels(LevelSelectButtonSpawner.GameMode.Challenge);

		Transform map = Make.Obj("Map").transform;
		Make.Sprite("Background", map, "map_challenge").transform.localPosition = new Vector3(0, 0, 1);
		Transform markers = Make.Obj("Markers", map, new Vector3(0, -3, 0)).transform;

		MapSelectHelper helper = Make.Add<MapSelectHelper>("Helper");
		helper.mapPositionDatabase = database;
		helper.markerParent = markers;
		helper.markerPrefab = MarkerTemplate();
		helper.isReceivingInput = true;
		helper.isAutoChooseNext = true;
		helper.isAutoAddLevelData = false;
		helper.indexDisplay = Make.UnityText("IndexDisplay", helper.transform);
		helper.indexDisplay.transform.localPosition = new Vector3(0, -4.6f, 0);
		BoxCollider2D area = Make.Add<BoxCollider2D>("TouchArea", helper.transform);
		area.transform.localPosition = new Vector3(0, 0.5f, 0);
		area.size = new Vector2(5.6f, 8);
		helper.touchableArea = area;

		// Below the area: previous, next, the auto-add switch; the current marker's data above it.
		Make.Button("Prev", helper.transform, helper, "PrevIndex").transform.localPosition = new Vector3(-2, -4.6f, 0);
		Make.Button("Next", helper.transform, helper, "NextIndex").transform.localPosition = new Vector3(2, -4.6f, 0);
		AutoAddSwitch autoAdd = Make.Add<AutoAddSwitch>("AutoAdd", helper.transform);
		autoAdd.transform.localPosition = new Vector3(0, -4.2f, 0);
		autoAdd.helper = helper;
		tk2dUIToggleButton toggle = autoAdd.gameObject.AddComponent<tk2dUIToggleButton>();
		toggle.sendMessageTarget = autoAdd.gameObject;
		toggle.SendMessageOnToggleMethodName = "OnToggle";
		Mirror.Add(autoAdd.transform, Vector3.zero, () => helper.isAutoAddLevelData ? "auto-add on" : "auto-add off");
		Mirror.Add(helper.transform, new Vector3(0, 4.7f, 0), () => Current(helper), "Data");
	}

	/// <summary>The current marker's level and position, as the data holds them.</summary>
	static string Current(MapSelectHelper helper)
	{
		if (helper.currentIndex < 0 || helper.currentIndex >= helper.mapPositionDatabase.data.Count)
			return "";
		LevelSelectData d = helper.mapPositionDatabase.data[helper.currentIndex];
		return "level " + d.levelID + " at " + new Vector2(d.position.x, d.position.y)
			+ " (" + helper.mapPositionDatabase.data.Count + " levels)";
	}

	/// <summary>The marker prefab (kept under the inactive templates root): a sprite and the level number.</summary>
	static MapSelectMarker MarkerTemplate()
	{
		if (markerTemplate != null)
			return markerTemplate;
		GameObject go = Make.Template("Marker");
		MapSelectMarker marker = go.AddComponent<MapSelectMarker>();
		marker.normalColor = Color.white;
		marker.highlightedColor = new Color(1, 0.85f, 0.2f);
		marker.sprite = Make.Add<SpriteRenderer>("Sprite", go.transform);
		marker.sprite.sprite = WorldMapScene.Art("marker");
		marker.levelID = Make.UnityText("Label", go.transform);
		return markerTemplate = marker;
	}
}

/// <summary>Example-side: the auto-add switch, setting the helper's inspector flag from a toggle button.</summary>
public class AutoAddSwitch : MonoBehaviour
{
	public MapSelectHelper helper;

	void OnToggle(tk2dUIToggleButton toggle)
	{
		helper.isAutoAddLevelData = toggle.IsOn;
	}
}
