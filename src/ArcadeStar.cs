/*
 * Static handlers for a passive tile that ignores creation, upgrade, turn end and activation; it
 * shrinks away when cleared and redraws as a fixed sprite.
 */
using UnityEngine;

public class ArcadeStar {
	public static void OnCreated(Tile tile){
	}
	
	public static float TransformProcess(Tile tile){
		return 0.1f;
	}
	
	public static void OnUpgrade(Tile tile){
	}
	
	public static void OnTurnEnded(Tile tile){
	}
	
	public static float OnClear(Tile tile){
		float time = GameConsts.TIME_BREAK_ANIMATION;
		LeanTween.scale(tile.gameObject, new Vector3(0.0f, 0.0f, 1.0f), time);
		return time;
	}

	public static void UpdateGraphic(Tile tile){
		tile.ResetDisplay();
		tile.SetTileSprite ("Treasure 1");
		tile.SetTileActive(true);
		tile.SetTileEnhanceActive(false);
		// Any leftover effect object goes back to the pool and the reference is dropped.
		if(tile.tileEffect != null) {
			ObjectManager.Instance.ReturnUnknownThings (tile.tileEffect.gameObject);
			tile.tileEffect = null;
		}
		tile.SetTileBundleEffect (string.Empty);
	}
	
	public static void Activate(Grid grid, Tile tile){
	}
}
