/*
 * Drives a level select screen: it plays the music, hides the banner, and shows the more-app
 * button only once its content has loaded.
 */
using UnityEngine;

public class LevelSelectSceneController : MonoBehaviour 
{
	public GameObject moreAppButton;
    public GameObject moreAppView;

	void Start () 
	{
		AudioController.PlayBGM("bgm_game");
		AdManager.HideBanner();
        moreAppButton.SetActive(PelleTecMoreAppController.instance.isLoaded);
	}
	
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
        {
             // Escape goes first to the popup manager; if the manager does not handle it, an open
             // more-app view is closed, and only otherwise does it return home.
             if (GameMessageManager.Instance.BackKeyHandler())
             {
                   
             }
             else if (moreAppView.activeSelf)
             {
                 moreAppView.SetActive(false);
             }
             else
             {
                 ReturnHome();
             }
        }
	}
    
    public void ShowMoreApp()
    {
        PelleTecMoreAppController.instance.ShowSmartMoreApp();
        moreAppView.SetActive(true);
    }

    public void ReturnHome()
    {
        MadLevelManager.MadLevel.LoadLevelByNameAsync("Home Scene");
    }
}
