/*
 * Runs the failure popup for challenge mode. RefreshInfo writes the level id and refreshes the
 * embedded ObjectiveSummary, which rebuilds its objective counter. Show and hide use the same
 * slide-and-scale animation as the other result popups, and Replay or Home wait for all popups and
 * the game scene to hide before loading.
 */
using UnityEngine;

public class PopupControllerFailedChallenge : MonoBehaviour, IPopupController {
	public tk2dTextMesh		textLevel;
	public ObjectiveSummary objectiveSummary;
	public Transform		summaryPanel;
	public Transform		sharingPanel;
	
	public void RefreshInfo() {
		// The level id comes from the game mode, world and level, converted by
		// GameManager.WorldLevelToLevelID.
		textLevel.text = "L "+GameManager.WorldLevelToLevelID(GameManager.Instance.GameMode, GameManager.Instance.World, GameManager.Instance.Level).ToString();
		// Rebuilds the summary's objective counter on every refresh, replacing any earlier one.
		objectiveSummary.RefreshObjectiveSummary();
	}
	
	public float OnShow() {
		float time = 0.75f;
		// The panel is reset to x -16 before activation so every show starts off-screen.
		summaryPanel.localPosition = new Vector3(-16f, summaryPanel.localPosition.y, summaryPanel.localPosition.z);
		sharingPanel.localScale = new Vector3(0, 0, 1);
		gameObject.SetActive(true);
		LeanTween.moveLocal(summaryPanel.gameObject, new Vector3(0, summaryPanel.localPosition.y, summaryPanel.localPosition.z), time).setEase(LeanTweenType.easeOutBack);
		LeanTween.scale(sharingPanel.gameObject, Vector3.one, time);
		return time;
	}
	
	public float OnHide() {
		float time = 0.75f;
		LeanTween.moveLocal(summaryPanel.gameObject, new Vector3(16f, summaryPanel.localPosition.y, summaryPanel.localPosition.z), time).setEase(LeanTweenType.easeInBack);
		LeanTween.scale(sharingPanel.gameObject, new Vector3(0, 0, 1), time);
		// Deactivation is delayed so the 0.75 s slide-out finishes first.
		LeanTween.delayedCall(time, ()=>{
			gameObject.SetActive(false);
		});
		return time;
	}
	
	public bool OnBack() {
		Home();	// Back to level select screen
		return true;
	}
	
	public void OnMessage(string message, string data) {
	}
	
	public void Replay() {
		var delayBy = GameMessageManager.Instance.HideAllPopup();
		delayBy += GameplayController.HideGameScene();
		
		// Collection and reload happen only once the summed hide time has passed.
		LeanTween.delayedCall(delayBy, () => {
			ObjectManager.CollectEverything();
			MadLevelManager.MadLevel.ReloadCurrentAsync();
		});
	}
	
	public void Home() {
		var delayBy = GameMessageManager.Instance.HideAllPopup();
		delayBy += GameplayController.HideGameScene();
		
		LeanTween.delayedCall(delayBy, () => {
			ObjectManager.CollectEverything();
			// Mode 0 leads to the challenge select scene and mode 1 to the arcade one.
			if (GameManager.Instance.GameMode == 0) {
				MadLevelManager.MadLevel.LoadLevelByNameAsync("Level Select Scene Challenge");
			}
			else if (GameManager.Instance.GameMode == 1) {
				MadLevelManager.MadLevel.LoadLevelByNameAsync("Level Select Scene Arcade");
			}
			LevelSelectButtonSpawner.QueuedLevel = 0; // Reset queued level for selector
		});
	}
}
