using UnityEngine;

/// <summary>
/// HUD counter for a gem formation goal. It draws the required pattern on a 5x5 map and counts the
/// formations matched so far.
/// </summary>
public class ObjectiveHUDGemFormation : MonoBehaviour, IObjectiveHUD {
	public MapController formationMap;
	public tk2dTextMesh		textInfomation;
	public GameObject		successImage;

	private Objective objective;
	private ObjectiveCheckerGemFormation objectiveChecker;
	private int HUDCounter;
	
	// Called after a new level generation
	public void InitDisplay(IObjectiveChecker objectiveChecker) {
		this.objectiveChecker = objectiveChecker as ObjectiveCheckerGemFormation;
		objective = this.objectiveChecker.objective;
		
		// Adds the formation map to the map controller's collection positions each time this runs.
		GameplayController.instance.mapController.collectionPositions.Add(formationMap.transform);
		
		// Update GemFormation diiplay on HUD which indicates the formation
		UpdateFormationDisplay();
	}
	
	// Update HUD display
	public void UpdateDisplay(bool inGoalPopup = false) {
		// In the goal popup only the total is shown, and no progress counter is set.
		if (inGoalPopup) {
			textInfomation.text = objectiveChecker.totalMatchNeeded.ToString();
		}
		else {
			int matchRemain = objectiveChecker.totalMatchNeeded - objectiveChecker.formationMatchedCounter;
			if (matchRemain < 0){
				matchRemain = 0;
			}
			
			if (matchRemain == 0){
				successImage.SetActive(true);
				textInfomation.gameObject.SetActive(false);
			}
			
			// The text always starts at "0/N". HUDCounter keeps the remaining count, and
			// UpdateStep rebuilds the text as needed minus remaining. With 4 needed, the first
			// step leaves 3 and shows "1/4".
			textInfomation.text = "0/" + objectiveChecker.totalMatchNeeded;
			HUDCounter = matchRemain;
		}
	}
	
	public void UpdateStep() {
		// Each call counts one matched formation. The tick shows only when the counter reaches
		// exactly zero.
		HUDCounter--;
		if (HUDCounter == 0){
			successImage.SetActive(true);
			textInfomation.gameObject.SetActive(false);
		}

		textInfomation.text = (objectiveChecker.totalMatchNeeded - HUDCounter ).ToString() +"/" +(objectiveChecker.totalMatchNeeded);
		
		// Cancelling the tween and resetting the scale restarts the pop from 1, so quick repeated
		// steps do not stack the scaling.
		LeanTween.cancel(formationMap.gameObject);
		formationMap.transform.localScale = Vector3.one;
		LeanTween.scale(formationMap.gameObject, new Vector3(1.5f, 1.5f, 1.0f), GameConsts.TIME_HUD_OBJECTIVE).setOnComplete(()=>{
			LeanTween.scale(formationMap.gameObject, Vector3.one, GameConsts.TIME_HUD_OBJECTIVE);
		});
	}
	
	private void UpdateFormationDisplay() {
		// Update GemFormation diiplay on HUD which indicates the formation
		int minCol = 5, maxCol = 0, minRow = 5, maxRow = 0;
		int x, y;
		// CheckList is read as flat (x, y) pairs. Pairs with an index of 5 or more are skipped
		// because the grid index is x * 5 + y.
		for (int i = 0; i < objectiveChecker.CheckList.Count; i+=2) {
			// Convert the 5x5 matrix index to normal col, row indexes
			x = objectiveChecker.CheckList[i];
			y = objectiveChecker.CheckList[i+1];
			
			if (x >= 5 || y >= 5)
				continue;
			
			Grid g = formationMap.GridList[x * 5 + y];
			Tile t = g.GetTile();
			
			// Update the minimum, maximum indexs for alignment
			if (x < minCol) { minCol = x; }
			if (x > maxCol) { maxCol = x; }
			if (y < minRow) { minRow = y; }
			if (y > maxRow) { maxRow = y; }

			t.SetTileProperties(TileData.TileType.NORMAL_GEM, TileData.TileColor.RED, 0);
			t.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
		}

		// Update tile position to align them in the center
		float halfMapWidth = 5 * GameConsts.GRID_SIZE * formationMap.transform.localScale.x / 2;
		float offsetCol = (maxCol - minCol + 1) * GameConsts.GRID_SIZE * formationMap.transform.localScale.x / 2;
		float offsetRow = (maxRow - minRow + 1) * GameConsts.GRID_SIZE * formationMap.transform.localScale.x / 2;
		formationMap.transform.localPosition = new Vector3(halfMapWidth - offsetCol, halfMapWidth - offsetRow, 0);
	}
}
