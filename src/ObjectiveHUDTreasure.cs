/*
 * Shows progress toward a treasure-collect objective, one slot per treasure type. InitDisplay
 * stores the checker, adds each treasure sprite's transform to the map controller's
 * collectionPositions list, and lays out only the types that have a nonzero requirement.
 * UpdateDisplay then either shows the required totals (goal popup) or syncs the text and the
 * HUDCounter remaining counts from the checker. After that, UpdateStep lowers one slot per
 * collected item and pulses its sprite. InitDisplay must run first, because every other method
 * reads objectiveChecker.
 */
using UnityEngine;

public class ObjectiveHUDTreasure : MonoBehaviour, IObjectiveHUD {
	public tk2dSprite[]			treasureSprite;
	public GameObject[] 		treasureSpriteContainer;
	public tk2dTextMesh[]		treasureCounter;
	public GameObject[]			successImages;
	public float 		containerLength;

	private Objective objective;
	private ObjectiveCheckerTreasure objectiveChecker;
	/// <summary>
	/// Remaining count per treasure type; UpdateDisplay(false) fills it and UpdateStep decrements
	/// it.
	/// </summary>
	public int[] HUDCounter;

	// Called after a new level generation
	public void InitDisplay(IObjectiveChecker objectiveChecker) {
		// The caller must pass an ObjectiveCheckerTreasure, because the as cast yields null for
		// any other checker and the next line dereferences the result.
		this.objectiveChecker = objectiveChecker as ObjectiveCheckerTreasure;
		objective = this.objectiveChecker.objective;
		
		for (int i = 0; i < GameConsts.TREASURE_TYPES; ++i) {
			GameplayController.instance.mapController.collectionPositions.Add(treasureSprite[i].transform);
		}

		// Update treasure status
		UpdateVisibleAndPosition();
	}
	
	// Update HUD display
	public void UpdateDisplay(bool inGoalPopup = false) {
		for (int i = 0; i < GameConsts.TREASURE_TYPES; ++i) {
			if(inGoalPopup){
				treasureCounter[i].text = objectiveChecker.TreasureRequired[i].ToString();
			}
			else {
				// Clamped at zero so over-collection never shows a negative count; for example,
				// required 5 and collected 7 gives 0, which shows the success image and hides the
				// text.
				int treasureRemain = objectiveChecker.TreasureRequired[i] - objectiveChecker.TreasureCollected[i];
				if (treasureRemain < 0){
					treasureRemain = 0;
				}
				
				if (treasureRemain == 0){
					successImages[i].SetActive(true);
					treasureCounter[i].gameObject.SetActive(false);
				}
				
				// The text shows the collected count; UpdateStep rebuilds it from the remaining count
				// kept in HUDCounter.
				treasureCounter[i].text = (objectiveChecker.TreasureRequired[i] - treasureRemain) + "/" +(objectiveChecker.TreasureRequired[i]);
				HUDCounter[i] = treasureRemain;
			}
		}
	}
	
	/// <summary>
	/// Assumes UpdateDisplay(false) already set HUDCounter. For example, required 5 and HUDCounter
	/// 3 becomes 2, and the text reads "3/5".
	/// </summary>
	public void UpdateStep(int slot) {
		HUDCounter[slot]--;
		if (HUDCounter[slot] == 0){
			successImages[slot].SetActive(true);
			treasureCounter[slot].gameObject.SetActive(false);
		}

		treasureCounter[slot].text = (objectiveChecker.TreasureRequired[slot] - HUDCounter[slot] ).ToString() +"/" +(objectiveChecker.TreasureRequired[slot]);
		
		// Cancelling and resetting the scale makes a quick second hit restart the pulse from 1
		// rather than from a mid-tween scale.
		LeanTween.cancel(treasureSprite[slot].gameObject);
		treasureSprite[slot].transform.localScale = Vector3.one;
		LeanTween.scale(treasureSprite[slot].gameObject, new Vector3(1.5f, 1.5f, 1.0f), GameConsts.TIME_HUD_OBJECTIVE).setOnComplete(()=>{
			LeanTween.scale(treasureSprite[slot].gameObject, Vector3.one, GameConsts.TIME_HUD_OBJECTIVE);
		});
	}

	public void UpdateVisibleAndPosition() {
		int treasureCount = 0;
		for (int i = 0; i < GameConsts.TREASURE_TYPES; ++i) {
			if (objectiveChecker.TreasureRequired[i] > 0) {
				++treasureCount;
			}
		}
		
		if (treasureCount > 0) {
			// Place objectives
			int curCount = 0;
			// Spreads active slots evenly and centres them on zero. With containerLength 6 and two
			// active types, spacing is 3, giving x = 0+1.5-3 = -1.5 and 3+1.5-3 = 1.5. If no type
			// is required, no container is moved or hidden.
			float spacing = containerLength / treasureCount;
			for (int i = 0; i < GameConsts.TREASURE_TYPES; ++i) {
				if (objectiveChecker.TreasureRequired[i] > 0) {
					treasureSpriteContainer[i].transform.localPosition = new Vector3(
						spacing * curCount + spacing / 2.0f - containerLength / 2,
						treasureSpriteContainer[i].transform.localPosition.y,
						treasureSpriteContainer[i].transform.localPosition.z);
					treasureSpriteContainer[i].gameObject.SetActive(true);
					++curCount;
				}
				else {
					treasureSpriteContainer[i].gameObject.SetActive(false);
				}
			}
		}
	}
}
