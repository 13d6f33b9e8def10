/*
 * Keeps one persistent popup manager whose stack holds the open popups, with the last entry as the
 * one on screen. Showing a popup hides the current top and shows the new one after that hide time,
 * and hiding the top shows the one below after the same delay. The black screen is turned on
 * whenever a popup is shown and turned off when the stack empties. Back key presses and messages
 * go to the top popup only.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameMessageManager : MonoBehaviour
{
	public static GameMessageManager Instance;

	public GameObject blackScreen;
	public bool isAnimating = false;
	
	public PopupControllerComplete 	 popupComplete;
	public PopupControllerFailedArcade   popupFailedArcade;
	public PopupControllerFailedChallenge popupFailedChallenge;
    public PopupControllerGoals popupGoals;
	public PopupControllerPause      popupPause;
	public PopupControllerRate 			popupRate;
    public PopupTutorial popupTutorial;
    public PopupControllerSelectLevel popupLevelSelect;
    
	public List<IPopupController> popupStack = new List<IPopupController>();
	public List<IPopupController> popupList = new List<IPopupController>();

	void Awake()
	{
		// The first instance survives scene loads; any later copy is destroyed at once, leaving
		// one manager across scenes.
		if (Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			DestroyImmediate(gameObject);
		}
	}
	
	public float ShowPopup(IPopupController popup, bool replacing = true)
	{
		float animationTime = 0f;
		
		blackScreen.SetActive(true);
		
		if (popupStack.Count > 0)
		{
			float time = popupStack[popupStack.Count - 1].OnHide();
			animationTime = time;
            
			LeanTween.delayedCall(time, () =>
          {
              popup.OnShow();
          });
            
			// With replacing, the hidden popup is dropped from the stack, so closing the new one
			// goes back to the popup that was under it.
			if (replacing)
			{
				popupStack[popupStack.Count - 1] = popup;
			}
			else
			{
				popupStack.Add(popup);
			}
		}
		else
		{
			popup.OnShow();	
			popupStack.Add(popup);
		}

		return animationTime;
	}
	
	public float HideTopPopup()
	{
		if (popupStack.Count > 0)
		{
			float time = popupStack[popupStack.Count - 1].OnHide();
			
			popupStack.RemoveAt(popupStack.Count - 1);
			
			if (popupStack.Count > 0)
			{
		         // The closure reads the stack top when the delay ends, so it shows whatever is on
		         // top at that moment.
		         LeanTween.delayedCall(time, () =>
		         {
					popupStack[popupStack.Count - 1].OnShow();  
		         });
			}
			else
			{
				blackScreen.SetActive(false);
			}	
			
			return time;			
		}
        
		return 0f;
	}
	
	public float HideAllPopup()
	{
		if (popupStack.Count > 0)
		{
			// Only the top popup gets OnHide. The rest are dropped from the stack without a hide
			// call, and the black screen stays until the hide time ends, or while a popup shown
			// meanwhile is open.
			float time = popupStack[popupStack.Count - 1].OnHide();
			popupStack.Clear();
			
			LeanTween.delayedCall(time, () =>
	        {
				if (popupStack.Count == 0)
					blackScreen.SetActive(false);  
	        });
			
	        return time;	         		
		}
		
		return 0f;
	}
	
	public bool BackKeyHandler()
    {
        if (popupStack.Count > 0)
        {
            if (popupStack[popupStack.Count - 1].OnBack())
                return true;
            else
                return false;
        }
        else
        {
            // With no popup open, the press counts as handled only while isAnimating is set.
            if (isAnimating)
                return true;
            else
                return false;
        }
    }

	public void SendMessageToPopup(string message, string data = "")
	{
		if (popupStack.Count > 0)
		{	
			popupStack[popupStack.Count - 1].OnMessage(message, data);
		}
	}

	public bool IsShowingPopup()
	{
		return popupStack.Count > 0;
	}
}
