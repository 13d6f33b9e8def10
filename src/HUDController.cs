/*
 * Drives the in-game HUD: it sets up the challenge or arcade layout, and during play it eases the
 * score text and progress bar toward their targets. InitHUD must run first, because it stores
 * mapData, builds the star thresholds that RefreshProgressBar reads, and creates the objective
 * counter. It then hands that counter to the map controller. UpdateHUD is the repeated refresh;
 * each call moves the displayed score and bar only part of the way. ShowHUD and HideHUD tween the
 * three attachers and return the tween time so callers can wait for it.
 */
using UnityEngine;

public class HUDController : MonoBehaviour {
    public GameObject topAttacher;
    public GameObject midAttacher;
    public GameObject botAttacher;
    public GameplayController gameplayController;
    
    
    public tk2dTextMesh textLevelArcade;

    [Header ("Challenge")]
    public tk2dTextMesh textLevelChallenge;
    public tk2dTextMesh textLimit;
    public tk2dTextMesh textPoint;
    public tk2dSprite limitTypeDisplay;
    public GameObject limitObject;
    public GameObject bottomChallenge;

    public tk2dSprite[] imageStars;
    public Transform[] imageStarsBase;
    public tk2dClippedSprite starBar;

    [HideInInspector]
    public int currentStars;

    [Header ("Arcade")]
    public GameObject bottomArcade;
    public tk2dClippedSprite timeBar;

    private MapData mapData;
    private float[] starPercents;

    //OBJECTIVE
    public Transform objectiveCounterMountPosition;
    public GameObject objectiveCounter;
    public GameObject[] objectiveCounterPrefabs; 

    private IObjectiveHUD objectiveHUD;

    /*------------- Animation ----------------*/
    private int tempScore;
    /// <summary>
    /// Bar fill shown on screen (0 to 1), stepped toward the requested value by SetProgressBarFill.
    /// </summary>
    private float displayedProgress;

    #region init
    public void InitHUD() {
        mapData = gameplayController.mapController.mapData;
        // Mode 0 is the challenge layout with a star bar; mode 1 is arcade with a time bar. Any
        // other value skips both layouts.
        if (mapData.GetGameMode() == 0) {//challenge
            limitObject.SetActive(true);
            bottomChallenge.SetActive(true);
            bottomArcade.SetActive(false);
            textLevelArcade.gameObject.SetActive(false);
            SetProgressBarFill(0f);
            starPercents = new float[3];
            for (int l = 0; l < 3; l++) {
                // The bar's full scale is 110% of the third star's requirement plus 1; the +1
                // keeps the divisor above zero. The integer math truncates. Example: requirements
                // 300/600/1000 give a divisor of 1000*110/100+1 = 1101, so the stars sit at about
                // 0.27, 0.54 and 0.91 of the bar width.
                float percent = (float)GameManager.Instance.GetStarRequire(l) / (float)((GameManager.Instance.GetStarRequire(2) * 110 / 100) + 1);
                starPercents[l] = percent;
                imageStars[l].SetSprite("star-time-1");
                imageStarsBase[l].gameObject.SetActive(true);
                imageStarsBase[l].transform.localPosition = new Vector3(percent * starBar.GetBounds().size.x, 0, 0);
            }

            limitTypeDisplay.SetSprite((GameManager.Instance.GetLimitType() == 1) ? "move-text" : "time-text");

        } else if (mapData.GetGameMode() == 1) {//arcade
            bottomChallenge.SetActive(false);
            bottomArcade.SetActive(true);
            limitObject.SetActive(false);
            textLevelArcade.gameObject.SetActive(true);
            for (int l = 0; l < 3; l++) {
                imageStarsBase[l].gameObject.SetActive(false);
            }

            // The arcade time bar starts full, and RefreshProgressBar later drains it as the
            // remaining time falls.
            SetProgressBarFill(1f);
        }

        RefreshGameInfo(true, true, true);

        InitObjectiveCounter();
        objectiveHUD.UpdateDisplay();
        // The map controller receives the same objective HUD instance, so it can push objective
        // updates.
        gameplayController.mapController.objectiveHUDControl = objectiveHUD;
    }

    public void UpdateHUD() {
        RefreshGameInfo(false, true, true);
        RefreshProgressBar();
    }

    private void InitObjectiveCounter() {
        if (objectiveCounter != null) {
            // Any counter left from an earlier init is destroyed at once, so only one counter sits
            // under the mount.
            DestroyImmediate(objectiveCounter);
        }

        // Only the first objective picks the prefab: backplane, treasure, gem ordering and arcade
        // use prefab indexes 0 to 3. Any other type leaves objectiveHUD as it was.
        switch (mapData.ObjectiveList[0].objectiveType) {
            case Objective.ObjectiveType.OT_BackplaneDestroy:
                objectiveCounter = (GameObject)Instantiate(objectiveCounterPrefabs[0]);
                objectiveCounter.transform.SetParent(objectiveCounterMountPosition, false);
                ObjectiveHUDBackplane objectiveBackplane = objectiveCounter.GetComponent<ObjectiveHUDBackplane>();
                objectiveBackplane.InitDisplay(gameplayController.objectiveManager.objectiveList[0]);
                objectiveHUD = objectiveBackplane;
                break;
            case Objective.ObjectiveType.OT_TreasureCollect:
                objectiveCounter = (GameObject)Instantiate(objectiveCounterPrefabs[1]);
                objectiveCounter.transform.SetParent(objectiveCounterMountPosition, false);
                ObjectiveHUDTreasure objectiveTreasure = objectiveCounter.GetComponent<ObjectiveHUDTreasure>();
                objectiveTreasure.InitDisplay(gameplayController.objectiveManager.objectiveList[0]);
                objectiveHUD = objectiveTreasure;
                break;
            case Objective.ObjectiveType.OT_GemOrdering:
                objectiveCounter = (GameObject)Instantiate(objectiveCounterPrefabs[2]);
                objectiveCounter.transform.SetParent(objectiveCounterMountPosition, false);
                ObjectiveHUDGemFormation objectiveGemformation = objectiveCounter.GetComponent<ObjectiveHUDGemFormation>();
                objectiveGemformation.InitDisplay(gameplayController.objectiveManager.objectiveList[0]);
                objectiveHUD = objectiveGemformation;
                break;
            case Objective.ObjectiveType.OT_Arcade:
                objectiveCounter = (GameObject)Instantiate(objectiveCounterPrefabs[3]);
                objectiveCounter.transform.SetParent(objectiveCounterMountPosition, false);
                ObjectiveHUDArcade objectiveArcade = objectiveCounter.GetComponent<ObjectiveHUDArcade>();
                objectiveArcade.InitDisplay(gameplayController.objectiveManager.objectiveList[0]);
                objectiveHUD = objectiveArcade;
                break;
        }
    }
    #endregion

    #region logic

    private void RefreshGameInfo(bool updateLevel = false, bool updateLimit = false, bool updatePoint = false) {
        int level = GameManager.WorldLevelToLevelID(GameManager.Instance.GameMode, GameManager.Instance.World, GameManager.Instance.Level);
        if (updateLevel) {
            textLevelArcade.text = "L " + level;
            textLevelChallenge.text = "L " + level;
        }
        if (updateLimit) {
            // Limit type 1 shows remaining moves. Otherwise the remaining time is shown, truncated
            // to whole seconds.
            textLimit.text = (GameManager.Instance.GetLimitType() == 1) ? GameManager.Instance.MoveRemain.ToString() : ((int)GameManager.Instance.TimeRemain).ToString();
        }
        if (updatePoint) {
            int point = GameManager.Instance.Point;
            // Within 10 points the score snaps to the target; otherwise it moves 20% of the gap,
            // truncated. Example: from 0 toward 500 it shows 100, then 180, then 244. Any gap
            // above 10 gives a step of at least 2, so the display always reaches the target.
            if (Mathf.Abs(point - tempScore) <= 10) {
                tempScore = point;
            } else {
                tempScore += (int)((point - tempScore) * 0.2f);
            }
            textPoint.text = tempScore.ToString();
        }
    }

    private void RefreshProgressBar() {
        if (mapData.GetGameMode() == 0) {//challenge
            // This uses the same divisor as the star thresholds in InitHUD, so the bar and the
            // stars share one scale.
            float currentStarPercent = (float)GameManager.Instance.Point / (float)((GameManager.Instance.GetStarRequire(2) * 110 / 100) + 1);
            SetProgressBarFill(currentStarPercent);
            for (int l = 0; l < 3; l++) {
                // A star lights when the raw score ratio passes its threshold. This is checked
                // before the bar finishes easing. The l >= currentStars test awards each star only
                // once.
                if (currentStarPercent > starPercents[l] && l >= currentStars) {
                    currentStars = l + 1;
                    imageStars[l].SetSprite("star-time-2");
                    SpriteEffectController effect = ObjectManager.Instance.GetSpriteEffect();
                    effect.transform.position = imageStars[l].transform.position;
                    effect.ActiveEffect("received_star");
                }
            }
        } else if (mapData.GetGameMode() == 1) {//arcade
            // The fill is the remaining time as a fraction of the map's limit count.
            float timePercent = GameManager.Instance.TimeRemain / mapData.GetLimitCount();
            SetProgressBarFill(timePercent);
        }
    }

    //progress from 0 to 1
    public void SetProgressBarFill(float progress) {
        // Only values above 1 are clamped.
        if (progress > 1f) {
            progress = 1f;
        }

        // The fill moves 10% of the gap per call and snaps within 0.01. Example: from 0 toward 1
        // it shows 0.1, then 0.19, then 0.271.
        if (Mathf.Abs(progress - displayedProgress) <= 0.01f) {
            displayedProgress = progress;
        } else {
            displayedProgress += (progress - displayedProgress) * 0.1f;
        }

        // Both bars get the same fill; the mode only decides which bar's parent is active.
        starBar.clipTopRight = new Vector2(displayedProgress, 1f);
        timeBar.clipTopRight = new Vector2(displayedProgress, 1f);
    }

    public float HideHUD() {
        float WaitTime = 0f;

        // The top and bottom attachers slide out to y = 12 and -12, and the middle shrinks to zero
        // scale. The same duration is returned.
        LeanTween.move(topAttacher, new Vector2(0f, 12f), GameConsts.TIME_GAMEPLAY_SHOWUP).setEase(LeanTweenType.easeInExpo);
        LeanTween.move(botAttacher, new Vector2(0f, -12f), GameConsts.TIME_GAMEPLAY_SHOWUP).setEase(LeanTweenType.easeInExpo);
        LeanTween.scale(midAttacher, new Vector3(0, 0, 1), GameConsts.TIME_GAMEPLAY_SHOWUP).setEase(LeanTweenType.easeInExpo);

        WaitTime += GameConsts.TIME_GAMEPLAY_SHOWUP;

        return WaitTime;
    }
    public float ShowHUD() {
        float WaitTime = 0f;

        // The attachers return to y = 8 and -8, and the middle returns to full scale.
        LeanTween.move(topAttacher, new Vector2(0f, 8f), GameConsts.TIME_GAMEPLAY_SHOWUP).setEase(LeanTweenType.easeOutSine);
        LeanTween.move(botAttacher, new Vector2(0f, -8f), GameConsts.TIME_GAMEPLAY_SHOWUP).setEase(LeanTweenType.easeOutSine);
        LeanTween.scale(midAttacher, Vector3.one, GameConsts.TIME_GAMEPLAY_SHOWUP).setEase(LeanTweenType.easeOutSine);

        WaitTime += GameConsts.TIME_GAMEPLAY_SHOWUP;

        return WaitTime;
    }
    #endregion
}
