/*
 * Static hooks for a mud tile, each returning its animation delay in seconds where it returns a
 * float. At turn end a mud tile on a grid calls Activate, which turns the first eligible colored
 * neighbour into mud. The static ConvertedThisTurn flag is shared by every mud tile, so after one
 * conversion or one mud clear, no other mud spreads.
 */
using UnityEngine;

public class Mud {
	
	/// <summary>
	/// Set by a conversion or a mud clear; while true, Activate returns at once.
	/// </summary>
	public static bool ConvertedThisTurn = false;
	
	public static void OnCreated(Tile tile) {
	}
	
	public static float TransformProcess(Tile tile) {
		if (tile.tileEffect != null) {
			ObjectManager.Instance.ReturnUnknownThings(tile.tileEffect.gameObject);
		}
		return 0.1f;
	}
	
	public static void OnUpgrade(Tile tile) {
	}
	
	public static float OnTurnEnded(Tile tile) {
		if (tile.grid != null) {
			// Only a tile on a grid spreads, giving a 0.3 second delay, else 0.
			Activate(tile.grid);
			return 0.3f;
		}
		return 0.0f;
	}
	
	public static float OnClear(Tile tile) {
		ConvertedThisTurn = true;
		float delay = GameConsts.TIME_BREAK_ANIMATION;
		// X and y shrink to zero over the break time; z stays 1.
		LeanTween.scale(tile.gameObject,new Vector3(0, 0,1),delay);
		AudioController.PlaySFX("sfx_mucusb");
		ObjectManager.Instance.particleSpitter.SpitMudBreak(tile.transform.position + new Vector3(0,0,-0.5f));
		return delay;
	}
	
	public static void UpdateGraphic(Tile tile) {
		tile.ResetDisplay();
		tile.SetTileSprite("Mud");
		tile.SetTileActive(true);
		tile.SetTileEnhanceActive(false);
		tile.SetTileBundleEffect(string.Empty);
		// Resets scale so the endless squash loop between full size and (1.15, 0.85) starts from
		// full size.
		tile.transform.localScale = Vector3.one;
		LeanTween.scale(tile.gameObject,new Vector3(1.15f,0.85f,1),0.5f).setLoopPingPong().setRepeat(-1);
	}
	
	public static void Activate(Grid grid) {
		if (ConvertedThisTurn) {
			return;
		}
		
		// Directions are tried in list order; the break limits spreading to one tile.
		for(int i = 0; i < GameConsts.DIRECTIONS_TILE_CLEAR_AFFECTING.Count; ++i) {
			var dir = GameConsts.DIRECTIONS_TILE_CLEAR_AFFECTING[i];
			Grid candidate = grid.GetGridInDir(dir);
			if(candidate != null &&  candidate.gridData.gridType == GridData.GridType.NORMAL_GRID 
				&& candidate.gridData.gridModType == GridData.GridModType.NO_GRIDMOD) {
				
				Tile candidateTile = candidate.GetTile();
				if (candidateTile != null && candidateTile.isColored) {
					candidateTile.TransformInto(new TileData(TileData.TileType.MUD, TileData.TileColor.NONE,1));
					ConvertedThisTurn = true;
					break;
				}
			}
		}
		// Plays even when no neighbour qualified; only the early return skips it.
		AudioController.PlaySFX("sfx_mucusa");
	}
}
