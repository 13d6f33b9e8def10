/*
 * Static handlers for the treasure tile. When it is cleared, a copy flies to the matching
 * collection slot while the original is hidden.
 */
using UnityEngine;

public class Treasure {
    const string MAGIC_EFFECT_NAME = "magicShine";
	
	public Treasure() {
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

        GameObject tileClone = Object.Instantiate(tile.gameObject) as GameObject;
        tileClone.transform.position = tile.transform.position;
        // The clone is created without a parent, so it takes the original's world scale to keep
        // its on-screen size.
        tileClone.transform.localScale = tile.transform.lossyScale;
        // The collection slot index is the color value minus 1. Example: color 2 goes to slot 1
        // over 0.5 s.
        tile.grid.mapController.MoveObjectToCollectPosition(tileClone, ((int)tile.tileData.tileColor) - 1, 0.5f, true);       
        tile.SetTileActive(false);
        tile.SetTileEnhanceActive(false);
        tile.SetTileBundleEffect(string.Empty);

        return timeEffect;
    }
	
	public static  void UpdateGraphic(Tile tile) {
		tile.ResetDisplay();
		int treasure = (int)tile.tileData.tileColor;
		// Color value 4 plays the "Arcade" animation instead of a numbered sprite. Example: color
		// 2 uses "Treasure 2".
		if (treasure == 4) {
			tile.PlayMainAnimation("Arcade");
			tile.SetTileActive(true);
			tile.SetTileEnhanceActive(false);
            tile.SetTileBundleEffect(MAGIC_EFFECT_NAME);
        } else {
			tile.SetTileSprite("Treasure " + treasure);
			tile.SetTileActive(true);
			tile.SetTileEnhanceActive(false);
            tile.SetTileBundleEffect(MAGIC_EFFECT_NAME);
        }
    }

    #region logic

    public static void Activate(Grid grid, Tile tile) {
        
    }

    #endregion
}
