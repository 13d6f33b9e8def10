/*
 * Spawns pooled level buttons on a scrolling map for database rows whose scaled height lies within
 * areaOfEffect of this object's y. Start fills the view and places camera and avatar at the last
 * unlocked level; Update refills after vertical travel beyond minUpdateRange. Buttons leaving a 2D
 * trigger return to the pool that GetButton drains before instantiating.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
public class LevelSelectButtonSpawner : MonoBehaviour {

	public enum GameMode{
        Challenge = 0,
		Arcade = 1,
	}

	public static int LastSelectedLevel = 0;
    public int maxLevel = 200;

	public static int QueuedLevel;
	/// <summary>
	/// Read by the static GetLevelName; stays Challenge until some spawner's Awake copies
	/// selectedGameMode.
	/// </summary>
	public static GameMode gameMode;
	public GameMode selectedGameMode= GameMode.Arcade;
	public LevelConfigDatabase database;
	public List<LevelSelectButton> activeButtonList;
	public List<LevelSelectButton> inactiveButtonList;
	public LevelSelectButton buttonPrefab;
	public Transform buttonsRoot;
	public Transform scrollAreaRoot;
	public Camera mapCamera;
	
	public float areaOfEffect;
	public float minUpdateRange;
	public Vector3 lastPosition;
	public Transform avatar;
	
	void Awake(){
		gameMode = selectedGameMode;
	}
	// Use this for initialization
	void Start () {
		// clear old, create new
		UpdateLevelButtons();
		// init camera position
		MoveCameraToRecentLevel();
	}


	void MoveCameraToRecentLevel(){
		// Ends as the ID of the last unlocked row in list order, or 1 if none is unlocked.
		int lastLevelUnlocked = 1;
		for (int i = 0; i< database.data.Count && i < maxLevel;i++){
			LevelSelectData data = database.data[i];
			int levelID = data.levelID;
			int World =GameManager.LevelIDToWorld((int)gameMode,levelID);
			int Level = GameManager.LevelIDToLevel((int) gameMode,levelID);
			string levelName = GetLevelName(World, Level);
			
			bool isUnlocked = !MadLevelManager.MadLevelProfile.IsLocked(levelName);
			
			if(isUnlocked){
				lastLevelUnlocked = levelID;
			}
		}
		MoveCameraToLevel(lastLevelUnlocked);
	}
	void MoveCameraToLevel(int levelID){
		Vector2 levelPos = Vector2.zero;
		for (int i = 0; i< database.data.Count && i < maxLevel;i++){
			LevelSelectData data = database.data[i];
			if(data.levelID == levelID){
				levelPos.x = data.position.x * scrollAreaRoot.localScale.x;
				// For example, row y 30, scale 1 and orthographic size 5 give 25; an ID not in the
				// list leaves zero.
				levelPos.y = data.position.y * scrollAreaRoot.localScale.y -mapCamera.orthographicSize;
			}
		}
		
		// The camera is kept at x 0 and never below y 0; the avatar takes the unclamped point.
		mapCamera.transform.position = new Vector3(0f, levelPos.y < 0? 0: levelPos.y, mapCamera.transform.position.z);
		avatar.position = new Vector3(levelPos.x, levelPos.y, avatar.position.z);
	}

	/// <summary>
    /// UNUSED 
	/// </summary>
	void MoveCameraToButton(Transform button){
		
		avatar.position = new Vector3(button.position.x, button.position.y, avatar.position.z);
	}

	// Update is called once per frame
	void Update () {
		// update every time cam/buttonRoot moved a certain distance
		if(lastPosition!= this.transform.position){
			// Only vertical travel counts; horizontal movement alone never triggers a refill.
			if(Mathf.Abs(lastPosition.y-this.transform.position.y) > minUpdateRange){
				UpdateLevelButtons();
			}
		}
	}

	/// <summary>
	/// Resets the refill baseline, then spawns any in-range level not already active.
	/// </summary>
	void UpdateLevelButtons(){
		// clear old, create new
		lastPosition = this.transform.position;
		
		for (int i = 0; i< database.data.Count && i < maxLevel;i++){
			LevelSelectData data = database.data[i];
			// For example, row y 10 plus root y 2, times scale 1.5, gives 18, which is in range of
			// y 15 when areaOfEffect exceeds 3.
			if(Mathf.Abs((data.position.y+buttonsRoot.position.y) *scrollAreaRoot.localScale.y -this.transform.position.y) <areaOfEffect){
				
				// check if already spawned
				bool isFound = false;
				foreach (LevelSelectButton active in activeButtonList){
					if(active.currentID ==data.levelID){
						isFound = true;
						break;
					}
				}
				if(!isFound){
					LevelSelectButton button = GetButton();
					button.RefreshDisplay((int)gameMode, data.levelID);
					button.transform.SetParent(buttonsRoot, false);
					button.transform.localPosition = data.position;
					activeButtonList.Add(button);
				}
			}
		}
	}
	LevelSelectButton GetButton(){
		if(inactiveButtonList.Count>0){
			// Reuses the last pooled button; RefreshDisplay then overwrites its old state.
			LevelSelectButton result = inactiveButtonList[inactiveButtonList.Count-1];
			inactiveButtonList.Remove(result);
			return result;
		}
		LevelSelectButton newButton = GameObject.Instantiate(buttonPrefab) as LevelSelectButton;
		newButton.name = buttonPrefab.name;
		return newButton;
	}

	void OnTriggerExit2D(Collider2D coll) {
		// New instances carry the prefab's name, so this matches only if the prefab is named
		// LevelSelectButton.
		if(coll.gameObject.name == "LevelSelectButton"){
			// deactivate level, return to pool
			LevelSelectButton button = coll.GetComponent<LevelSelectButton>();
			if(button != null){
				// Pooled buttons stay where they are until GetButton hands them out again.
				activeButtonList.Remove(button);
				if(!inactiveButtonList.Contains(button)){
					inactiveButtonList.Add(button);
				}
			}
		}
	}

	/// <summary>
	/// Joins the mode name, a space and the ID computed from world and level.
	/// </summary>
	public static string GetLevelName(int w, int l){
		StringBuilder builder = new StringBuilder();
		
		builder.Append(gameMode.ToString());
		builder.Append(" ");
		builder.Append(GameManager.WorldLevelToLevelID((int)gameMode,w,l));

		return builder.ToString();
	}
}
