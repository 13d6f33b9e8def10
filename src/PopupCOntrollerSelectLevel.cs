/*
 * Level-select popup. RefreshInfo fills the level number, saved high score and three star sprites
 * from MadLevelProfile. OnShow and OnHide slide the popup in from x = -16 and out to x = 16 over
 * one second each. Play hides all popups and loads the chosen level once they are gone.
 */
using UnityEngine;
using MadLevelManager;

public class PopupControllerSelectLevel : MonoBehaviour, IPopupController
{
	public string selectedLevelName;
	public TextMesh textLevel;
	public TextMesh textHiscore;
	public tk2dSprite[] stars;

	/// <summary>
	/// True while a slide is running; Play ignores presses until it clears.
	/// </summary>
	private bool isMoving;

	public void RefreshInfo (int id, string levelName)
	{
		textLevel.text = "Level " + id;
		selectedLevelName = levelName;
		textHiscore.text = MadLevelProfile.GetLevelInteger(levelName,"HiScore").ToString();

		// Missing star flags default to false, so unplayed levels show every star off; stars must
		// hold at least three sprites.
		bool star1 = MadLevelProfile.GetLevelBoolean(levelName,"star_" + 1,false);
		bool star2 = MadLevelProfile.GetLevelBoolean(levelName,"star_" + 2,false);
		bool star3 = MadLevelProfile.GetLevelBoolean(levelName,"star_" + 3,false);

		stars[0].SetSprite(star1 ? "star-on" : "star-off");
		stars[1].SetSprite(star2 ? "star-on" : "star-off");
		stars[2].SetSprite(star3 ? "star-on" : "star-off");
	}

	public float OnShow ()
	{	
		float t = 1;
		//show animation here
		transform.localPosition = new Vector3(-16, transform.localPosition.y, transform.localPosition.z);
		gameObject.SetActive(true);
		isMoving = true;
		LeanTween.moveLocal(gameObject, new Vector3(0, transform.localPosition.y, transform.localPosition.z), t).setEase(LeanTweenType.easeOutSine).setOnComplete(delegate {isMoving = false;});

		// The returned duration lets the caller wait for the slide to finish.
		return t;
	}
	
	public float OnHide ()
	{
		float t = 1;
		//hide animation here
		LeanTween.moveLocal(gameObject, new Vector3(16, transform.localPosition.y, transform.localPosition.z), t).setEase(LeanTweenType.easeInSine);
		isMoving = true;
		// Deactivation waits the full slide time so the popup is not hidden partway through the
		// move.
		LeanTween.delayedCall(t, delegate {gameObject.SetActive(false); isMoving = false;});
		return t;
	}
	
	public bool OnBack ()
	{
		return true;
	}
	
	public void OnMessage (string message, string data)
	{	

	}

	public void Play ()
	{
		if(isMoving) return;

		// HideAllPopup returns how long hiding takes; loading waits that long so the exit
		// animation can finish.
		float t = GameMessageManager.Instance.HideAllPopup();
		LeanTween.delayedCall(t, delegate {
			MadLevel.LoadLevelByName(selectedLevelName);
		});
	}
	public void ClosePopup ()
	{
		float t = GameMessageManager.Instance.HideAllPopup();
		LeanTween.delayedCall(t, delegate {
		});
	}
}
