/*
 * Fills a goals summary panel with the score target, the objective description and the time or
 * move limit. It also spawns, under a mount point, a copy of the in-game objective HUD that
 * matches the first objective's type. The scoreComplete and objectiveComplete flags are set from
 * the current game state. isInGoalPopup decides whether the spawned HUD shows required totals or
 * current progress.
 */
using UnityEngine;

public class ObjectiveSummary : MonoBehaviour {
	public TextMesh 	textScore;
	public TextMesh 	textObjective;
	public TextMesh 	textLimit;
	public tk2dSprite 	statusScore;
	public tk2dSprite 	statusObjective;
	
	public bool scoreComplete;
	public bool objectiveComplete;
	
	public Transform objectiveCounterMountPosition;

	public GameObject objectiveCounter;
	
	public GameObject[] objectiveCounterPrefabs;
	
	private IObjectiveHUD objectiveHUD;
	public bool isInGoalPopup;

	public void RefreshObjectiveSummary() {
		// The requirement for star index 0 serves as the score goal.
		textScore.text = "1. Get " + GameManager.Instance.GetStarRequire(0).ToString() + " points";

		// Instantiate cunter used in game, just like HUD
		InitObjectiveCounter();

		// Set limitation
		System.Text.StringBuilder sb = new System.Text.StringBuilder("Complete goals in ");
		if (GameManager.Instance.GetLimitType() == (int)GameManager.LimitTypes.TIME) {
			sb.Append(GameManager.Instance.TimeRemain).Append(" seconds.");
		}
		else {
			sb.Append(GameManager.Instance.MoveRemain).Append(" moves.");
		}
		
		textLimit.text = sb.ToString();
		// The comparison is strictly greater, so a score equal to the threshold does not count;
		// the star reveal on the complete popup uses the same test.
		scoreComplete = GameManager.Instance.Point > GameManager.Instance.GetStarRequire(0);
	}

	// Instantiate cunter used in game, just like HUD
	private void InitObjectiveCounter() {
		// Without a GameplayController no counter is built, and the objective text and
		// objectiveComplete keep their previous values.
		if (GameplayController.instance == null) {
			return;
		}
		GameplayController gpc = GameplayController.instance;
		
		MapData mapData = gpc.mapController.mapData;
		// Destroys the counter from an earlier refresh so repeated refreshes do not stack copies
		// under the mount point.
		if (objectiveCounter != null){
			DestroyImmediate(objectiveCounter);
		}
		// Only the first objective is considered. The prefab index and the
		// ObjectiveDescriptionStrings index for each case must match in order 0 to 3; any other
		// type spawns nothing.
		switch (mapData.ObjectiveList[0].objectiveType) {
			case Objective.ObjectiveType.OT_BackplaneDestroy:
			objectiveCounter = Object.Instantiate(objectiveCounterPrefabs[0]) as GameObject;
			// Passing false keeps the prefab's local position, rotation and scale relative to the
			// mount point instead of preserving its world pose.
			objectiveCounter.transform.SetParent(objectiveCounterMountPosition, false);
			ObjectiveHUDBackplane objHud_backplane = objectiveCounter.GetComponent<ObjectiveHUDBackplane>();
			objHud_backplane.InitDisplay(gpc.objectiveManager.objectiveList[0]);
			objectiveHUD = objHud_backplane;
			textObjective.text = GameStrings.ObjectiveDescriptionStrings[0];
			break;
			
			case Objective.ObjectiveType.OT_TreasureCollect:
			objectiveCounter = Object.Instantiate(objectiveCounterPrefabs[1]) as GameObject;
			objectiveCounter.transform.SetParent(objectiveCounterMountPosition, false);
			ObjectiveHUDTreasure objHud_treasure = objectiveCounter.GetComponent<ObjectiveHUDTreasure>();
			objHud_treasure.InitDisplay(gpc.objectiveManager.objectiveList[0]);
			objectiveHUD = objHud_treasure;
			textObjective.text = GameStrings.ObjectiveDescriptionStrings[1];
			break;
			
			case Objective.ObjectiveType.OT_GemOrdering:
			objectiveCounter = Object.Instantiate(objectiveCounterPrefabs[2]) as GameObject;
			objectiveCounter.transform.SetParent(objectiveCounterMountPosition, false);
			ObjectiveHUDGemFormation objHud_gemFormation = objectiveCounter.GetComponent<ObjectiveHUDGemFormation>();
			objHud_gemFormation.InitDisplay(gpc.objectiveManager.objectiveList[0]);
			objectiveHUD = objHud_gemFormation;
			textObjective.text = GameStrings.ObjectiveDescriptionStrings[2];
			break;
			
			case Objective.ObjectiveType.OT_Arcade:
			objectiveCounter = Object.Instantiate(objectiveCounterPrefabs[3]) as GameObject;
			objectiveCounter.transform.SetParent(objectiveCounterMountPosition, false);
			ObjectiveHUDArcade objHud_arcade = objectiveCounter.GetComponent<ObjectiveHUDArcade>();
			objHud_arcade.InitDisplay(gpc.objectiveManager.objectiveList[0]);
			objectiveHUD = objHud_arcade;
			textObjective.text = GameStrings.ObjectiveDescriptionStrings[3];
			break;
		}
		// UpdateDisplay must follow InitDisplay, because InitDisplay is where the HUD gets its
		// checker.
		if (objectiveHUD != null) {
			objectiveHUD.UpdateDisplay(isInGoalPopup);
		}
		objectiveComplete = gpc.objectiveManager.objectiveList[0].IsCompleted();
	}
}
