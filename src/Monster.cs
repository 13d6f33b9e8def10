/*
 * Static handlers for the monster tile. At the end of each turn, a monster on a grid swaps places
 * with a random colored gem and then applies a random hazard to that gem or to the cell it left.
 */
using UnityEngine;

public class Monster {
	
	public Monster() {
	}
	
	public static void OnCreated(Tile tile) {
        
    }
	
	public static float TransformProcess(Tile tile) {
        return 0.1f;
    }
	
	public static void OnUpgrade(Tile tile) {

    }

    public static float OnTurnEnded(Tile tile) {
        if (tile.grid != null) {
            System.Action activateFire = delegate {
                Activate(tile.grid);
            };
            // Activate runs 0.1 s later, and the caller is told to wait 0.7 s, which covers the
            // tweens scheduled up to 0.5 s. A tile with no grid returns 0 and does nothing.
            LeanTween.delayedCall(0.1f, activateFire);

            return 0.7f;
        }

        return 0f;
    }
	
	public static float OnClear(Tile tile) {
        float timeEffect = GameConsts.TIME_BREAK_ANIMATION;
        LeanTween.scale(tile.gameObject, new Vector3(0, 0, 1), timeEffect);
        return timeEffect;
    }
	
	public static  void UpdateGraphic(Tile tile) {
		tile.ResetDisplay();
		tile.SetTileSprite("Monster");
        tile.SetTileActive(true);
        tile.SetTileEnhancerSprite("MonsterHealthBar");
        tile.SetTileEnhanceActive(true);
        // The health bar is clipped to tileHealth / MAX_MONSTER_HEALTH. Example: health 3 of 5
        // shows 60% of the bar.
        tile.enhancementRender.clipTopRight = new Vector2((float)tile.tileData.tileHealth / GameConsts.MAX_MONSTER_HEALTH, 1f);
        tile.transform.localScale = Vector3.one;
        LeanTween.scale(tile.gameObject, new Vector3(1.05f, 0.95f, 1f), 0.5f).setLoopPingPong().setRepeat(-1);

        tile.SetTileBundleEffect(string.Empty);
    }

    #region logic

    public static void Activate(Grid grid) {
        if (grid == null) {
            return;
        }
        
        Tile monsterTile = grid.GetTile();
        
        Grid targetGrid = null;
        int counter = 0;
        // Up to 50 random picks look for a normal cell with no grid mod that holds a colored tile.
        // If every pick fails, the monster stays where it is.
        while (targetGrid == null && counter < 50) {
            counter++;
            Grid temp = grid.mapController.GridList[Random.Range(0, grid.mapController.GridList.Count)];
            if (temp.gridData.gridType == GridData.GridType.NORMAL_GRID && temp.gridData.gridModType == GridData.GridModType.NO_GRIDMOD && temp.GetTile() != null && temp.GetTile().isColored) {
                targetGrid = temp;
                break;
            }
        }

        if (targetGrid == null) {
            return;
        }

        Tile targetTile = targetGrid.GetTile();
        
        // The two tiles swap grids first. Their positions are reset to the cell centre at 0.4 s,
        // and the hazard follows at 0.5 s.
        targetGrid.SetTile(monsterTile);
        grid.SetTile(targetTile);
        LeanTween.delayedCall(0.2f, delegate {
        });
        
        LeanTween.delayedCall(0.4f, delegate {
            monsterTile.transform.localPosition = new Vector3(0f, 0f, GameConsts.TILE_LOCAL_Z);
            targetTile.transform.localPosition = new Vector3(0f, 0f, GameConsts.TILE_LOCAL_Z);

            monsterTile.gameObject.SetActive(true);
        });

        LeanTween.delayedCall(0.5f, delegate {
            AudioController.PlaySFX("sfx_boxmove");
            targetTile.gameObject.SetActive(true);
            // Random.Range with ints excludes the maximum, so this picks 0 to 3. The results are:
            // red mud, an ice bomb that keeps the gem's color with value 3, a stone with value 1,
            // or frosting the cell the monster left, which now holds the moved gem.
            int surprise = Random.Range(0, 4);
            switch (surprise) {
                case 0:
                    targetTile.SetTileProperties(TileData.TileType.MUD, TileData.TileColor.RED, 0);
                    break;
                case 1:
                    targetTile.SetTileProperties(TileData.TileType.ICE_BOMB_GEM, targetTile.tileData.tileColor, 3);
                    break;
                case 2:
                    targetTile.SetTileProperties(TileData.TileType.STONE, TileData.TileColor.NONE, 1);
                    break;
                case 3:
                    grid.SetGridMod(GridData.GridModType.FROSTED_GRID, 1);
                    break;
                default:
                    break;
            }
            
        });
    }

    #endregion
}
