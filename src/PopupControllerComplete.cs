/*
 * Runs the level-complete popup. RefreshInfo fills in the level id, stored best score and current
 * score, and prepares each earned star's pop-in tween in a paused state. OnShow slides the summary
 * panel in, grows the sharing panel, and resumes the star tweens once that animation ends, so
 * RefreshInfo should run before OnShow. Replay, NextLevel and Home each hide all popups and the
 * game scene, wait for the sum of the returned durations, then collect objects and load a scene.
 */
using UnityEngine;
using System;

public class PopupControllerComplete : MonoBehaviour, IPopupController {
	public Transform	summaryPanel;
	public Transform	sharingPanel;
	
	public tk2dTextMesh textLevel;
	public tk2dTextMesh textBestScore;
	public tk2dTextMesh textScore;
	public Transform[]	stars;
	
	public void RefreshInfo() {
		textLevel.text = "L "+
			GameManager.WorldLevelToLevelID(
				GameManager.Instance.GameMode,
				GameManager.Instance.World,
				GameManager.Instance.Level).ToString();
		
		// The best score is read from the level profile under the key "HiScore" for the current
		// level name.
		int hiscore = MadLevelManager.MadLevelProfile.GetLevelInteger(MadLevelManager.MadLevel.currentLevelName, "HiScore");
		textBestScore.text = "Best: " + hiscore.ToString();
		
		int score = GameManager.Instance.Point;
		textScore.text = "Score: " + score.ToString();
		
		MapData mapData = GameplayController.instance.mapController.mapData;
		
		// Star i shows only if the score is greater than star requirement i. An earned star starts
		// at zero scale, and its pop-in is staggered by 0.3 s per index (0, 0.3, 0.6). Unearned
		// stars stay inactive.
		for (int i = 0; i < 3; ++i) {
			Transform cStar = stars[i];
			cStar.gameObject.SetActive(false); // reveal star at popup display
			if (score > GameManager.Instance.GetStarRequire(i)) {
				cStar.localScale = new Vector3(0, 0, 1);
				cStar.gameObject.SetActive(true);
				// cStar is declared inside the loop, so each callback captures its own star.
				LeanTween.delayedCall(cStar.gameObject, i * 0.3f, ()=>{LeanTween.scale(cStar.gameObject, Vector3.one, 0.5f);});
				// Paused so the pop-in waits until OnShow resumes it after the panel slides in.
				LeanTween.pause(cStar.gameObject);
			}
		}
	}

	public float OnShow() {
		float time = 0.75f;
		// The panel starts 16 units to the left and slides to x 0 with overshoot easing. The
		// duration is returned so the caller can wait for it.
		summaryPanel.localPosition = new Vector3(-16f, summaryPanel.localPosition.y, summaryPanel.localPosition.z);
		sharingPanel.localScale = new Vector3(0, 0, 1);
		gameObject.SetActive(true);
		LeanTween.moveLocal(summaryPanel.gameObject, new Vector3(0, summaryPanel.localPosition.y, summaryPanel.localPosition.z), time).setEase(LeanTweenType.easeOutBack);
		LeanTween.scale(sharingPanel.gameObject, Vector3.one, time);
		
		LeanTween.delayedCall(time, ()=>{
			for (int i = 0; i < 3; ++i) {
				LeanTween.resume(stars[i].gameObject);
			}
		});
		
		return time;
	}
	
	public float OnHide() {
		float time = 0.75f;
		// Mirrors OnShow by sliding out to the right, then deactivates the object once the tween
		// time has passed.
		LeanTween.moveLocal(summaryPanel.gameObject, new Vector3(16f, summaryPanel.localPosition.y, summaryPanel.localPosition.z), time).setEase(LeanTweenType.easeInBack);
		LeanTween.scale(sharingPanel.gameObject, new Vector3(0, 0, 1), time);
		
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
		// The wait is the sum of both hide durations.
		delayBy += GameplayController.HideGameScene();
		
		LeanTween.delayedCall(delayBy, () => {
			ObjectManager.CollectEverything();
			MadLevelManager.MadLevel.ReloadCurrentAsync();
		});
	}
	
	public void NextLevel() {
		var delayBy = GameMessageManager.Instance.HideAllPopup();
		delayBy += GameplayController.HideGameScene();
		
		LeanTween.delayedCall(delayBy, () => {
			ObjectManager.CollectEverything();
			// Loads the next level in the group when there is one; otherwise returns to the level
			// select scene for the mode, where 0 is challenge and 1 is arcade. Any other mode
			// loads nothing.
			if (MadLevelManager.MadLevel.HasNextInGroup()) {
				MadLevelManager.MadLevel.LoadNextInGroupAsync(MadLevelManager.MadLevel.Type.Level);
			}
			else if (GameManager.Instance.GameMode == 0) {
				MadLevelManager.MadLevel.LoadLevelByNameAsync("Level Select Scene Challenge");
			}
			else if (GameManager.Instance.GameMode == 1) {
				MadLevelManager.MadLevel.LoadLevelByNameAsync("Level Select Scene Arcade");
			}
		});
	}
	
	public void Home() {
		var delayBy = GameMessageManager.Instance.HideAllPopup();
		delayBy += GameplayController.HideGameScene();
		
		LeanTween.delayedCall(delayBy, () => {
			ObjectManager.CollectEverything();
			if (GameManager.Instance.GameMode == 0) {
				MadLevelManager.MadLevel.LoadLevelByNameAsync("Level Select Scene Challenge");
			}
			else if (GameManager.Instance.GameMode == 1) {
				MadLevelManager.MadLevel.LoadLevelByNameAsync("Level Select Scene Arcade");
			}
			// Only Home and back reset the queued level; NextLevel leaves it as is.
			LevelSelectButtonSpawner.QueuedLevel = 0; // Reset queued level for selector
		});
	}
}
