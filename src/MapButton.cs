/*
 * Shows one level-select button. On Start it turns its id into a world and level, builds the level
 * name from them, and reads that level's lock state and three star flags from the level profile to
 * pick the icon and label. A tap loads the level only when it is unlocked and the shared map
 * scroller reports CLICK, so a drag or a snap in progress does not count as a tap.
 */
using UnityEngine;

public class MapButton : MonoBehaviour {

	public int mapId;

	public tk2dSprite render;
	public TextMesh textLevelName;
	public bool isUnlocked;
	public string selectedLevelName;

	void Start()
	{
		SetMapInfo(mapId);
	}

	public void GotoMap()
	{
		if(isUnlocked && MapMoveController.controller.mousestate == MapMoveController.MouseState.CLICK)
		{
			AudioController.PlaySFX("sfx_click");
			MadLevelManager.MadLevel.LoadLevelByName(selectedLevelName);
		}
	}

	public void SetMapInfo(int _mapId)
	{
		mapId = _mapId;

		//ID TO _world_level
		int world = GameManager.LevelIDToWorld(1, _mapId);
		int level = GameManager.LevelIDToLevel(1, _mapId);

		string mapName = GetLevelName(world, level);

		isUnlocked = !MadLevelManager.MadLevelProfile.IsLocked(mapName);

		selectedLevelName = mapName;

		bool star1 = MadLevelManager.MadLevelProfile.GetLevelBoolean(mapName, "star_"+1, false);
		bool star2 = MadLevelManager.MadLevelProfile.GetLevelBoolean(mapName, "star_"+2, false);
		bool star3 = MadLevelManager.MadLevelProfile.GetLevelBoolean(mapName, "star_"+3, false);

		if(isUnlocked)
		{
			// The highest star earned picks the icon; with no star set, the sprite is left as it
			// was.
			if(star3)
				render.SetSprite("icon3");
			else if(star2)
				render.SetSprite("icon2");
			else if(star1)
				render.SetSprite("icon1");

			// The label counts from 1 to 50 within each block of 50 ids: mapId 51 gives (50 % 50)
			// + 1 = 1, and mapId 50 gives 49 + 1 = 50.
			textLevelName.text = ((mapId-1) % 50 + 1).ToString();
		}
		else
		{
			render.SetSprite("icon4");
			textLevelName.gameObject.SetActive(false);
		}
	}

	public static string GetLevelName(int w, int l)
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		sb.Append("Challenge");
		sb.Append(" ");
		sb.Append(GameManager.WorldLevelToLevelID(1, w, l));

		return sb.ToString();
	}
}
