/*
 * Loads the home scene in the background with activation held back. It fills a bar and moves an
 * icon as the shown amount creeps toward the load progress, and it lets the scene switch in once
 * the bar reaches 99 percent.
 */
using UnityEngine;
using System.Collections;

public class LoadingSceneController : MonoBehaviour 
{
    public tk2dClippedSprite loadingBar;
    public Transform loadingIcon;
    public Vector2 iconMoveRange;
    public bool LevelLoadingFinished;

    public float loadedAmount;
    public float displayAmount;

    AsyncOperation async;
    public GameObject textLoading;
    
    void Start()
    {
        StartCoroutine(LoadNextScene());

        loadedAmount = 10f / 100;
        displayAmount = 0f;

        LevelLoadingFinished = false;
        LeanTween.alpha(textLoading, .3f, .5f).setLoopPingPong().setRepeat(-1);
    }

    void Update()
    {
        // Load progress is mapped into 0.7 to 1.0; with activation held, Unity stops progress at
        // 0.9, which gives 0.97, and the next step rounds that up to 1.
        loadedAmount = async.progress * 0.3f + 0.6f + 0.1f;

        if (loadedAmount >= 96f / 100 )
        {
            loadedAmount = 100f / 100;
        }
        
        if (displayAmount <= loadedAmount)
        {
            // The shown amount rises by 0.005 per frame, so going from 0 to 0.99 takes about 198
            // frames.
            displayAmount += 0.5f / 100;
            if (displayAmount >= 99f / 100)
                async.allowSceneActivation = true;
        }

        if (displayAmount >= 99f / 100  && !LevelLoadingFinished)
        {
            displayAmount = 100f / 100;
            LevelLoadingFinished = true;
        }
        loadingBar.clipTopRight = new Vector2(displayAmount, 1f);
        // The icon moves linearly across iconMoveRange: with x at -100 and y at 100, a shown
        // amount of 0.5 puts it at 0.
        loadingIcon.localPosition = new Vector3((iconMoveRange.y - iconMoveRange.x) * displayAmount + iconMoveRange.x, loadingIcon.localPosition.y, loadingIcon.localPosition.z);
    }

    IEnumerator LoadNextScene()
    {
        async = Application.LoadLevelAsync("HomeScene");
        async.allowSceneActivation = false;
        yield return async;  
    }
}
