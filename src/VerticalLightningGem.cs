/*
 * Static handlers for the vertical lightning gem. Upgrading it fires lightning splashes up and
 * down from its cell; clearing it only hides the tile.
 */
using UnityEngine;

public class VerticalLightningGem {
	
	public VerticalLightningGem() {
	}
	
	public static void OnCreated(Tile tile) {
        
    }
	
	public static float TransformProcess(Tile tile) {
        AudioController.PlaySFX("sfx_count");
        AudioController.PlaySFX("sfx_clr");
        ObjectManager.Instance.particleSpitter.SpitEnchant(tile.transform.position + new Vector3(0, 0, -0.5f));
        return 0.1f;
    }
	
	public static void OnUpgrade(Tile tile) {
        // Activate reads the grid's map controller, so the tile must sit on a grid when upgraded.
        Activate(tile.grid);
    }

    public static void OnTurnEnded(Tile tile) {
       
    }
	
	public static float OnClear(Tile tile) {
        float timeEffect = GameConsts.TIME_BREAK_ANIMATION;
        tile.SetTileActive(false);
        tile.SetTileEnhanceActive(false);
        return timeEffect;
    }
	
	public static  void UpdateGraphic(Tile tile) {
		tile.ResetDisplay();
        // The sprite name is "Gem", then the color number, then "-V". Example: color 3 uses
        // "Gem3-V".
        tile.SetTileSprite("Gem" + (int)tile.tileData.tileColor + "-V");
        tile.SetTileActive(true);
        tile.SetTileEnhanceActive(false);
        tile.SetTileBundleEffect(string.Empty);

        LeanTween.scale(tile.gameObject, new Vector3(1.1f, 1.1f, 1f), 0.5f).setOnComplete(delegate {
            LeanTween.scale(tile.gameObject, new Vector3(1f, 1f, 1f), 0.5f);
        }).setLoopPingPong().setRepeat(-1);
    }

    #region logic

    public static void Activate(Grid grid) {
        MapController map = grid.mapController;
        if (map != null) {
            // The upward and downward splashes run only when the grid has a map controller. The
            // sound plays either way.
            CommonEffects.ActiveLightningEffectSplash(map, grid, Grid.Direction.TOP);
            CommonEffects.ActiveLightningEffectSplash(map, grid, Grid.Direction.BOTTOM);
        }
        AudioController.PlaySFX("sfx_elec");
    }

    #endregion
}
