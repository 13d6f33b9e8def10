/*
 * Shows the pre-game goals popup. isMoving is true while it slides in or out, and during that time
 * OnClick is ignored and OnBack does nothing. Outside those times, tapping or pressing back hides
 * all popups and then starts the game.
 */
using UnityEngine;

public class PopupControllerGoals : MonoBehaviour, IPopupController {
	public TextMesh		textLevel;
	public ObjectiveSummary objectiveSummary;
	
	private bool isMoving;
	public void RefreshInfo() {
		textLevel.text = "Level " + GameManager.WorldLevelToLevelID(GameManager.Instance.GameMode, GameManager.Instance.World, GameManager.Instance.Level).ToString();
		objectiveSummary.RefreshObjectiveSummary();
	}
	
	public float OnShow() {
		float time = 1.00f;
		
		transform.localPosition = new Vector3(-16f, transform.localPosition.y, transform.localPosition.z);
		gameObject.SetActive(true);
		
		// Set before the tween starts and cleared on its completion, so input is blocked for the
		// full second.
		isMoving = true;
		LeanTween.moveLocal(gameObject, new Vector3(0, transform.localPosition.y, transform.localPosition.z), time).setEase(LeanTweenType.easeOutSine).setOnComplete(()=>{
			isMoving = false;
		});
		return time;
	}
	
	public float OnHide() {
		float time = 1.00f;
		LeanTween.moveLocal(gameObject, new Vector3(16f, transform.localPosition.y, transform.localPosition.z), time).setEase(LeanTweenType.easeInSine);
		isMoving = true;
		LeanTween.delayedCall(time, ()=>{
			gameObject.SetActive(false);
			isMoving = false;
		});
		return time;
	}
	
	public bool OnBack() {
		if (isMoving) {
			// Returns true even while moving, so the back press is consumed but otherwise ignored.
			return true;
		}
		
		float delay = GameMessageManager.Instance.HideAllPopup();
		LeanTween.delayedCall(delay, ()=>{
			// The game is started only if a GameplayController still exists when the hide delay
			// ends.
			if (GameplayController.instance != null){
				GameplayController.instance.StartGame();
				isMoving = false;
			}
		});
		
		return true;
	}
	
	public void OnMessage(string message, string data) {
	}
	
	public void OnClick() {
		if (isMoving) {
			return;
		}
		float delay = GameMessageManager.Instance.HideAllPopup();
		LeanTween.delayedCall(delay, ()=>{
			if (GameplayController.instance != null){
				GameplayController.instance.StartGame();
			}
		});
	}
}
