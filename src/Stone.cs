/*
 * Stone tile hooks: clearing returns no delay or effects, and the sprite follows remaining health.
 */
using UnityEngine;

public class Stone {
	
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
		float delay = 0.0f;

		return delay;
	}
	
	public static void UpdateGraphic(Tile tile) {
		tile.ResetDisplay();
		// For example, health 2 selects sprite "Stone2".
		tile.SetTileSprite("Stone" + tile.tileData.tileHealth);
		tile.SetTileActive(true);
		tile.SetTileEnhanceActive(false);
		tile.SetTileBundleEffect(string.Empty);
	}
	
	public static void Activate(Grid grid, Tile tile) {
	}
}
