/*
 * Toggles a settings panel by scaling its background between zero and full size with LeanTween.
 * The two flags keep toggles from overlapping.
 */
using UnityEngine;

public class HomeSettingPanel : MonoBehaviour {
    public GameObject background;
    public float speed = 0.5f;
    public bool isAnimating = false;
    public bool isShowing = false;

    public void ToggleSetting() {
        // A toggle during a running tween is ignored. The tween's completion callback clears
        // isAnimating, so a panel can't be hidden half-way through opening.
        if (isAnimating) {
            return;
        }

        if (isShowing) {
            HideSettingPanel();
        } else {
            ShowSettingPanel();
        }
    }

    private void ShowSettingPanel()  {
        isShowing = true;
        isAnimating = true;
        LeanTween.scale(background, Vector3.one, speed).setEase(LeanTweenType.easeInOutSine).setOnComplete(delegate {
            isAnimating = false;
        });
    }

    private void HideSettingPanel() {
        isShowing = false;
        isAnimating = true;
        LeanTween.scale(background, Vector3.zero, speed).setEase(LeanTweenType.easeInOutSine).setOnComplete(delegate {
            isAnimating = false;
        });
    }
}
