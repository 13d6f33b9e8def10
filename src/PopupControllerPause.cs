/*
 * Shows the pause popup. Each time it is enabled, the audio toggles are re-synced to the current
 * mute state and a banner ad is requested. Show and hide are instant. Resume hides only the top
 * popup and then unpauses, while Replay and Home leave the game scene entirely.
 */
using UnityEngine;

public class PopupControllerPause : MonoBehaviour, IPopupController {
	public tk2dUIToggleButton		audioSFXToggle;
	public tk2dUIToggleButton		audioBGMToggle;
	
	/// <summary>
	/// OnEnable runs on every activation, so the toggles always reflect the current mute state.
	/// </summary>
	void OnEnable() {
		RefreshButtons();
		
		// ShowBanner
		AdManager.ShowBanner();
	}
	
	public void RefreshButtons() {
		audioBGMToggle.IsOn = !AudioController.IsBGMMuted();
		audioSFXToggle.IsOn = !AudioController.IsSFXMuted();
	}

	/// <summary>
	/// Returning 0 means callers need not wait.
	/// </summary>
	public float OnShow() {
		gameObject.SetActive(true);
		return 0;
	}
	
	public float OnHide() {
		gameObject.SetActive(false);
		return 0;
	}
		
	public bool OnBack() {
		Resume();
		return true;
	}

	public void OnMessage(string message, string data) {
	}
	
	/// <summary>
	/// A toggle that is on means sound is on, so mute is set to the opposite of IsOn.
	/// </summary>
	public void OnSFXToggle(tk2dUIToggleButton toggle) {
		if (toggle.IsOn){
			AudioController.ToggleSFXMute(false);
		} 
		else {
			AudioController.ToggleSFXMute(true);
		}
	}
	
	public void OnBGMToggle(tk2dUIToggleButton toggle) {
		if (toggle.IsOn){
			AudioController.ToggleBGMMute(false);
		} 
		else {
			AudioController.ToggleBGMMute(true);
		}
	}

	public void Replay() {
		var delayBy = GameMessageManager.Instance.HideAllPopup();
		delayBy += GameplayController.HideGameScene();
		
		LeanTween.delayedCall(delayBy, () => {
			ObjectManager.CollectEverything();
			MadLevelManager.MadLevel.ReloadCurrentAsync();
		});
	}
	
	public void Resume() {
		// Only the top popup is hidden, and the game unpauses once that popup's hide time has
		// passed.
		var delayBy = GameMessageManager.Instance.HideTopPopup();
		LeanTween.delayedCall(delayBy, () => {
			GameplayController.instance.Pause(false);
		});
	}
	
	public void Home() {
		var delayBy = GameMessageManager.Instance.HideAllPopup();
		delayBy += GameplayController.HideGameScene();
		
		LeanTween.delayedCall(delayBy, () => {
			ObjectManager. CollectEverything();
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
