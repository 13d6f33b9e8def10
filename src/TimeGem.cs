/*
 * Static handlers for the time gem, a colored gem with a clock effect. When it is cleared, a copy
 * of its effect flies to the HUD and, in time-limited games, adds 15 seconds on arrival.
 */
using UnityEngine;

public class TimeGem {
    const string CLOCK_EFFECT_NAME = "gemClock";
	
	public TimeGem() {
	}
	
	public static void OnCreated(Tile tile) {
        
    }
	
	public static float TransformProcess(Tile tile) {
        return 0.1f;
    }
	
	public static void OnUpgrade(Tile tile) {
        
    }

    public static void OnTurnEnded(Tile tile) {
        
    }
	
	public static float OnClear(Tile tile) {
        float timeEffect = GameConsts.TIME_BREAK_ANIMATION;
        Activate(tile);
        // The normal gem clear runs for the visuals, but this method returns its own break time
        // instead of NormalGem's value.
        NormalGem.OnClear(tile);
        return timeEffect;
    }
	
	public static  void UpdateGraphic(Tile tile) {
		tile.ResetDisplay();
        tile.SetTileSprite("Gem" + (int)tile.tileData.tileColor);
        tile.SetTileActive(true);
        tile.SetTileEnhanceActive(false);
        tile.SetTileBundleEffect(CLOCK_EFFECT_NAME);
    }

    #region logic

    public static void Activate(Tile tile) {
        AudioController.PlaySFX("sfx_clr");
        GameObject target = Object.Instantiate(tile.tileEffect.gameObject) as GameObject;
        target.transform.position = tile.transform.position;
        // Game mode 0 aims at the limit label; any other mode aims at the arcade time bar.
        Vector3 position = GameManager.Instance.GameMode == 0 ? GameplayController.instance.hudController.limitTypeDisplay.transform.position : GameplayController.instance.hudController.timeBar.transform.position;
        LeanTween.move(target, position, 1f).setOnComplete(delegate {
            Object.Destroy(target);
            
            // The bonus is granted only after the 1 s flight and only for limit type 0. With a
            // move limit, the effect flies but no time is added.
            if (GameManager.Instance.GetLimitType() == 0) {
                GameManager.Instance.TimeRemain += 15f;
            }
        });
    }

    #endregion
}
