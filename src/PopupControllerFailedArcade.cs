/*
 * Runs the failure popup for arcade mode. It slides its summary panel in from the left and grows
 * its sharing panel, and it reverses both on hide. There is no info refresh; Replay reloads the
 * current level and Home returns to a level select scene, each after all popups and the game scene
 * have hidden.
 */
using UnityEngine;

public class PopupControllerFailedArcade : MonoBehaviour, IPopupController {
	public Transform	summaryPanel;
	public Transform	sharingPanel;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void OnMessage(string message, string data) {
	}
	
	/// <summary>
	/// Returns 0.75 s so callers such as HideAllPopup users can wait for the animation to end.
	/// </summary>
	public float OnShow() {
		float time = 0.75f;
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
		// Deactivation waits until the slide-out has finished, so the panel stays visible while it
		// moves.
		LeanTween.delayedCall(time, ()=>{
			gameObject.SetActive(false);
		});
		return time;
	}
	
	/// <summary>
	/// Returns true after starting the Home transition.
	/// </summary>
	public bool OnBack() {
		Home();	// Back to level select screen
		return true;
	}
	
	public void Replay() {
		var delayBy = GameMessageManager.Instance.HideAllPopup();
		delayBy += GameplayController.HideGameScene();
		
		// Objects are collected only after the combined hide time, so the scene stays intact while
		// it animates out.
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
			// Mode 0 goes to the challenge select scene and mode 1 to the arcade one; any other
			// mode loads nothing, though the queued level is still reset.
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
