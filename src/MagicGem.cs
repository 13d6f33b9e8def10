/*
 * Static handlers for the magic gem tile: effects when it is transformed, a looping pulse on its
 * sprite, and a shrink when it is cleared.
 */
using UnityEngine;

public class MagicGem {
    const string MAGIC_EFFECT_NAME = "magicShine";

	public MagicGem() {
	}
    
    public static void OnCreated(Tile tile) {

    }

    public static float TransformProcess(Tile tile) {
        AudioController.PlaySFX("sfx_count");
        AudioController.PlaySFX("sfx_clr");
        // The enchant particles are spawned 0.5 units nearer the camera than the tile, so they
        // draw in front of it. The 0.1 return value is the time callers wait.
        ObjectManager.Instance.particleSpitter.SpitEnchant(tile.transform.position + new Vector3(0, 0, -0.5f));
        return 0.1f;
    }

    public static void OnUpgrade(Tile tile) {
        Activate(tile.grid, null);
    }

    public static void OnTurnEnded(Tile tile) {

    }

    public static float OnClear(Tile tile) {
        float timeEffect = GameConsts.TIME_BREAK_ANIMATION;
        // Stops the endless pulse, which would otherwise keep setting the scale.
        LeanTween.cancel(tile.gameObject);
        LeanTween.scale(tile.gameObject, new Vector3(0, 0, 1), timeEffect);
        return timeEffect;
    }

    public static void UpdateGraphic(Tile tile) {
        tile.ResetDisplay();
        tile.SetTileSprite("MagicGem");
        tile.SetTileActive(true);
        tile.SetTileEnhanceActive(false);
        tile.SetTileBundleEffect(MAGIC_EFFECT_NAME);

        // The pulse between normal scale and 1.075 repeats forever; OnClear has to cancel it
        // before shrinking.
        LeanTween.scale(tile.gameObject, new Vector3(1.075f, 1.075f, 1f), 0.5f).setLoopPingPong().setRepeat(-1);
    }

    #region logic

    public static void Activate(Grid grid, Tile tile) {
        
    }

    #endregion
}
