/*
 * Shows a rate prompt. Each time it is enabled it sets the static askedRate flag, which with
 * ExecuteInEditMode also happens in the editor. Rate stores "Accepted Rate" as 1 in PlayerPrefs
 * and calls AdManager.Rate, while NotNow and back hide the top popup.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PopupControllerRate : MonoBehaviour, IPopupController {
	public static bool askedRate = false;
	
	[TextArea]
	public string		Title;
	
	[TextArea]
	public string		Message;
	
	void OnEnable() {
		askedRate = true;
	}
	
	public void Rate() {
		PlayerPrefs.SetInt("Accepted Rate", 1);
		AdManager.Rate();
	}
	
	public void NotNow() {
		GameMessageManager.Instance.HideTopPopup();
	}
	
	public float OnShow() {
		float time = 1.00f;
		// Starts 16 units left and slides to x 0 over one second.
		transform.localPosition = new Vector3(-16f, transform.localPosition.y, transform.localPosition.z);
		gameObject.SetActive(true);
		LeanTween.moveLocal(gameObject, new Vector3(0, transform.localPosition.y, transform.localPosition.z), time).setEase(LeanTweenType.easeOutBack);
		return time;
	}
	
	public float OnHide() {
		float time = 1.00f;
		LeanTween.moveLocal(gameObject, new Vector3(16f, transform.localPosition.y, transform.localPosition.z), time).setEase(LeanTweenType.easeInBack);
		LeanTween.delayedCall(time, ()=>{
			gameObject.SetActive(false);
		});
		return time;
	}
		
	public bool OnBack()	{
		GameMessageManager.Instance.HideTopPopup();
		// Returns false, unlike the other popups shown here, which return true.
		return false;
	}

	public void OnMessage(string message, string data)
	{
	}
}
