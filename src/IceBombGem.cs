/*
 * Static handlers for a countdown bomb tile: each turn end lowers its health, and at zero the tile
 * is damaged and its grid explodes, frosting eligible neighbours after a delay. Redrawing shows a
 * colour-indexed sprite with the remaining count as text.
 */
using UnityEngine;

public class IceBombGem {
	public static void OnCreated(Tile tile){
	}
	
	public static float TransformProcess(Tile tile){
		return 0.1f;
	}
	
	public static void OnUpgrade(Tile tile){
	}
	
	public static float OnTurnEnded(Tile tile){
		// Health drops only while positive, so it stops at zero; e.g. 1 becomes 0 and triggers the
		// explosion this turn.
		if(tile.tileData.tileHealth > 0) {
			tile.tileData.tileHealth--;
		}
		if(tile.tileData.tileHealth <= 0) {
			// Read before Damage so Activate gets this tile's grid whatever Damage does to
			// tile.grid.
			Grid g = tile.grid;
			tile.Damage();
			Activate(g);
		}
		UpdateGraphic(tile);
		return 0.3f;
	}
	
	public static float OnClear(Tile tile){
		float time = GameConsts.TIME_BREAK_ANIMATION;
		LeanTween.scale(tile.gameObject, new Vector3(0.0f, 0.0f, 1.0f), time);
		return time;
	}
	
	public static void UpdateGraphic(Tile tile){
		tile.ResetDisplay();
		tile.SetTileSprite ("IceBombGem" + (int)tile.tileData.tileColor);
		tile.SetTileActive(true);
		tile.SetTileEnhanceActive(false);
		tile.SetTileBundleEffect ("ice_text");
		tk2dTextMesh tm = tile.tileEffect.GetComponentInChildren<tk2dTextMesh>();
		if(tm != null){
			// The text child shows the remaining turns, e.g. 2 after one turn from 3.
			tm.text = tile.tileData.tileHealth.ToString ();
		}
	}
	
	public static void Activate(Grid grid){
		if(grid == null) {
			return;
		}

		grid.mapController.ExecuteTile (grid.GetTile (), grid, false, true);
		GameObject ef = ObjectManager.Instance.GetBundleEffect ("bomb_break_bloom");
		ef.transform.position = new Vector3 (grid.transform.position.x, grid.transform.position.y, -2.0f);
		ef.transform.localScale = new Vector3 (1.5f, 1.5f, 1.5f);
		ef.SetActive (true);
		LeanTween.delayedCall (0.5f, ()=>{
			// Direction 0 is skipped; only existing non-null grids without a mod get frosted, and
			// stone tiles are spared.
			for(int i = 1; i < Grid.DIR_NUM; i++) {
				Grid g = grid.GetGridInDir((Grid.Direction)i);
				if(g != null && g.gridData.gridType != GridData.GridType.NULL_GRID && g.gridData.gridModType == GridData.GridModType.NO_GRIDMOD) {
					if(g.GetTile() != null && g.GetTile().tileData.tileType == TileData.TileType.STONE) {
						continue;
					}
					g.SetGridMod(GridData.GridModType.FROSTED_GRID, 1);
				}
			}
		});

		ObjectManager.Instance.particleSpitter.SpitIceBombSmoke (new Vector3 (grid.transform.position.x, grid.transform.position.y, -1.0f));
		AudioController.PlaySFX ("sfx_blitz");
	}
}
