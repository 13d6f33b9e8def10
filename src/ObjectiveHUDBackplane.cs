using UnityEngine;

/// <summary>
/// Backplane objective counter, with the same logic as the arcade counter.
/// </summary>
public class ObjectiveHUDBackplane : MonoBehaviour, IObjectiveHUD {
    public tk2dSprite displaySprite;
    public tk2dTextMesh textInfomation;
    public GameObject successImage;

    private Objective objective;
    private ObjectiveCheckerBackplanes objectiveChecker;
    
    private int HUDCounter;

    #region init
    //called when scene init
    public void InitDisplay(IObjectiveChecker objectiveChecker) {
        // Expects an ObjectiveCheckerBackplanes. The cast result is used on the next line.
        this.objectiveChecker = objectiveChecker as ObjectiveCheckerBackplanes;
        objective = this.objectiveChecker.objective;

        // Adds the icon's transform to the map controller's collection positions.
        GameplayController.instance.mapController.collectionPositions.Add(displaySprite.transform);
    }
    #endregion

    #region logic
    //called when scene init or game reset. this will decide displayed number
    public void UpdateDisplay (bool inGoalPopup = false) {
        // The goal popup shows only the total.
        if (inGoalPopup) {
            //go to win. this must update immediatly.
            textInfomation.text = objectiveChecker.totalPlaneCount.ToString();
        } else {
            //update when scene display or update in main HUD.
            if (objectiveChecker.remainPlaneCount == 0) {
                //reach goal. show the success text.
                successImage.SetActive(true);
                textInfomation.gameObject.SetActive(false);
            }

            // The text starts at 0 of the total. HUDCounter takes the checker's remaining count,
            // and UpdateStep counts it down.
            textInfomation.text = "0/" + objectiveChecker.totalPlaneCount.ToString();
            HUDCounter = objectiveChecker.remainPlaneCount;
        }
    }

    //called when after end step.
	public void UpdateStep() {
        // One step per call. The shown count is total minus counter, so total 8 with counter 5
        // shows 3/8. Success shows only when the counter lands exactly on 0.
        HUDCounter--;
        
        if (HUDCounter == 0) {
            successImage.SetActive(true);
            textInfomation.gameObject.SetActive(false);
        }

        textInfomation.text = (objectiveChecker.totalPlaneCount - HUDCounter).ToString() + "/" + objectiveChecker.totalPlaneCount.ToString();

        // Cancels the running pop and resets the scale, so quick steps restart the 0.1 + 0.1
        // second pop from 1 instead of growing.
        LeanTween.cancel(displaySprite.gameObject);
        displaySprite.transform.localScale = Vector3.one;
        LeanTween.scale(displaySprite.gameObject, new Vector3(1.5f, 1.5f, 1), GameConsts.TIME_HUD_OBJECTIVE).setOnComplete(delegate { 
            LeanTween.scale(displaySprite.gameObject, Vector3.one, GameConsts.TIME_HUD_OBJECTIVE); 
        });
    }
    #endregion
}
