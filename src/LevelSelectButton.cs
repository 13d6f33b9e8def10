/*
 * Represents one level on the map. RefreshDisplay converts an ID to world and level numbers,
 * builds the profile name, and sets the lock sprite and three stars from saved profile values.
 * OnSelect and ShowInfo act only when the level is unlocked, loading the level or opening its info
 * popup.
 */
using UnityEngine;

public class LevelSelectButton : MonoBehaviour {
	public int currentID;
	public int World;
	public int Level;
	public bool isUnlocked;

	public tk2dSprite buttonSprite;
	public tk2dSprite star1;
	public tk2dSprite star2;
	public tk2dSprite star3;
	
	public tk2dTextMesh textLevelName;

	public void OnSelect(){
		if (isUnlocked) {
			// Stored in a static field, which keeps the value past the scene load.
			LevelSelectButtonSpawner.LastSelectedLevel = currentID;
			MadLevelManager.MadLevel.LoadLevelByName(LevelSelectButtonSpawner.GetLevelName(World, Level));
		}
	}

	public void ShowInfo(){
		if (isUnlocked) {
			GameMessageManager.Instance.popupLevelSelect.RefreshInfo(currentID, LevelSelectButtonSpawner.GetLevelName(World, Level));
			GameMessageManager.Instance.ShowPopup(GameMessageManager.Instance.popupLevelSelect);
		}
	}

	public void RefreshDisplay(int gameMode ,int id){
		currentID = id;
		
		textLevelName.text = id.ToString();
		
		World =GameManager.LevelIDToWorld(gameMode,id);
		Level = GameManager.LevelIDToLevel(gameMode,id);
		string levelName = LevelSelectButtonSpawner.GetLevelName(World, Level);
		
		isUnlocked = !MadLevelManager.MadLevelProfile.IsLocked(levelName);
		
		buttonSprite.SetSprite(isUnlocked? "open":"lock");

		// Stars are per-level booleans star_1 to star_3, false when never saved.
		bool earned1 = MadLevelManager.MadLevelProfile.GetLevelBoolean(levelName, "star_"+1, false);
		bool earned2 = MadLevelManager.MadLevelProfile.GetLevelBoolean(levelName, "star_"+2, false);
		bool earned3 = MadLevelManager.MadLevelProfile.GetLevelBoolean(levelName, "star_"+3, false); 

		star1.SetSprite(earned1? "star-1":"star-2");
		star2.SetSprite(earned2? "star-1":"star-2");
		star3.SetSprite(earned3? "star-1":"star-2");
	}
	
}
