/*
 * Runs the home screen: it syncs the sound toggles with the audio state, starts the music, and
 * loops attention animations on the title and the play button. It shows the more-app view once per
 * app run unless allowMoreAppAppearManyTime is set. The play buttons cancel every tween before
 * loading a level select scene.
 */
using UnityEngine;

public class HomeSceneController : MonoBehaviour 
{
    public tk2dUIToggleButton audioSFXToggle;
    public tk2dUIToggleButton audioBGMToggle;
    
    public GameObject titleObject;
    public GameObject playButtonObject;
    
    public GameObject moreAppView;
    
    public bool allowMoreAppAppearManyTime = false;
    /// <summary>
    /// Static, so it keeps its value when the home scene is loaded again.
    /// </summary>
    public static bool isShowedMoreAppInHome = false;
    
    void Start()
    {
        RefreshHomeButtons();
        AudioController.PlayBGM("bgm_game");
        AdManager.HideBanner();
        
        float scaleTime = 0.5f;
        
        // Every 4 seconds the title starts a squash pulse of 4 repeats, and the play button below
        // does 2 repeats every 2 seconds; both delayed calls repeat without end.
        LeanTween.delayedCall(4, () =>
        {
            LeanTween.scale(titleObject, new Vector3(1.05f, 0.95f, 1.0f), scaleTime).setLoopPingPong().setRepeat(4);
        }).setRepeat(-1);
        
        LeanTween.delayedCall(2, () =>
        {
            LeanTween.scale(playButtonObject, new Vector3(1.05f, 0.95f, 1.0f), scaleTime).setLoopPingPong().setRepeat(2);
        }).setRepeat(-1);
        
        if (PelleTecMoreAppController.instance.isLoaded)
        {
            if (allowMoreAppAppearManyTime || !isShowedMoreAppInHome)
            {
                ShowMoreApp();
            }
        }
    }
    
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (moreAppView.activeSelf)
            {
                moreAppView.SetActive(false);
            }
            else
            {
                Application.Quit();
            }
        }
    }
    
    public void PlayChallenge()
    {
        // Stops the endless delayed calls started in Start, which target this scene's title and
        // play button, before the scene is left.
        LeanTween.cancelAll(false);

        MadLevelManager.MadLevel.LoadLevelByNameAsync("Level Select Scene Challenge");
    }

    public void PlayArcade()
    {
        LeanTween.cancelAll(false);

        MadLevelManager.MadLevel.LoadLevelByNameAsync("Level Select Scene Arcade");
    }
    
    public void ShowMoreApp()
    {
		PelleTecMoreAppController.instance.ShowSmartMoreApp();
		moreAppView.SetActive(true);
		isShowedMoreAppInHome = true;
    }
        
    public void ShowRate()
    {
        AdManager.Rate();
    }
    
    public void RefreshHomeButtons()
    {
        audioBGMToggle.IsOn = !AudioController.IsBGMMuted();
        audioSFXToggle.IsOn = !AudioController.IsSFXMuted();
    }
    
    public void OnSFXToggle(tk2dUIToggleButton toggle)
    {
        // A toggle that is on means the sound plays, so it maps to mute false.
        if (toggle.IsOn)
        {
            AudioController.ToggleSFXMute(false);
        }
        else
        {
            AudioController.ToggleSFXMute(true);
        }
    }
    
    public void OnBGMToggle(tk2dUIToggleButton toggle)
    {
        if (toggle.IsOn)
        {
            AudioController.ToggleBGMMute(false);
        }
        else
        {
            AudioController.ToggleBGMMute(true);
        }
    }
}
