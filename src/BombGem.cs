/*
 * Handles a bomb gem through static hooks that each take the tile they act on. UpdateGraphic picks
 * the bomb sprite and starts an endless pulse, TransformProcess plays two sounds and a sparkle and
 * returns a 0.1 second delay, and OnClear hides the tile and returns the break animation time.
 * OnUpgrade runs Activate on the tile's grid. Activate shows a bloom effect, then after 0.4
 * seconds sets and executes each settled tile in the 3 by 3 block around that grid.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BombGem
{
    public static void OnCreated(Tile tile)
    {       
    }
    
    public static float TransformProcess(Tile tile)
    {
		AudioController.PlaySFX("sfx_count");
		AudioController.PlaySFX("sfx_clr");

		ObjectManager.Instance.particleSpitter.SpitEnchant(tile.transform.position + new Vector3(0f, 0f, -.5f));
		
		return 0.1f;
    }
    
    public static void OnUpgrade(Tile tile)
    {
        Activate(tile.grid);
    }
    
    public static void OnTurnEnded(Tile tile)
    {
        
    }
    
    public static float OnClear (Tile tile)
    {
		float time = GameConsts.TIME_BREAK_ANIMATION;
        tile.SetTileActive(false);
        tile.SetTileEnhanceActive(false);
        
        return time;
    }
    
    public static void UpdateGraphic(Tile tile)
    {
        tile.ResetDisplay();
        // The sprite name joins the colour's integer value with a suffix, so colour 2 gives
        // Gem2-B.
        tile.SetTileSprite("Gem" + (int)tile.tileData.tileColor + "-B");
        tile.SetTileActive(true);
        tile.SetTileEnhanceActive(false);
		tile.SetTileBundleEffect(string.Empty);
		
		// Grows to 1.1 over 0.5 seconds and back, repeating with no end until the tween is
		// cancelled.
		LeanTween.scale(tile.gameObject, new Vector3(1.1f, 1.1f, 1f), 0.5f).setOnComplete(() => 
        {
			LeanTween.scale(tile.gameObject, new Vector3(1f, 1f, 1f), 0.5f);
		}).setLoopPingPong().setRepeat(-1);
    }

    public static void Activate(Grid grid)
    {
		if (grid == null)
            return;
        
		//Effect
		float totalTime = 0;
        
		GameObject eff = ObjectManager.Instance.GetBundleEffect("bomb_break_bloom");
        eff.transform.position = new Vector3(grid.transform.position.x, grid.transform.position.y, -2);
        eff.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        eff.SetActive(true);
        
        totalTime = 0.4f;
        
		// The bloom goes back to the pool after 1.45 seconds, well after the blast lands at 0.4
		// seconds.
		LeanTween.delayedCall(1.45f, () =>
		{
			ObjectManager.Instance.ReturnBundleEffect(eff);
		});
		
		int range = 1;
		
		LeanTween.delayedCall(totalTime, () =>
		{
			//End Effect
			
            List<Grid> gridList = new List<Grid>();
            
            MapController mapController = grid.mapController;
            int x = grid.PositionX;
            int y = grid.PositionY;
            
            // With range 1 both offsets run from -1 to 1, which gives nine positions including the
            // bomb's own; positions that return null are skipped, and the Contains check keeps
            // each grid once.
            for (int i = -range; i <= range; i++)
            {
                for (int j = -range; j <= range; j++)
                {
                    Grid _grid = mapController.GetGridAtXY(x + i, y + j);

                    if (_grid != null && !gridList.Contains(_grid))
                    {
                        gridList.Add(_grid);
                    }
                }
            }
            
            for (int i = 0; i < gridList.Count; i++)
            {
                Grid _grid = gridList[i];
                if (_grid != null)
                {
                    Tile _tile = _grid.GetTile();
                    
                    // Tiles that are already moving or in a clearing process are left alone, so
                    // the blast does not restart a tile partway through its own handling.
                    if ((_tile != null) 
                        && (!_tile.isMoving)
                        && (!_tile.isOnClearingProcess))
                    {	
                        _tile.SetValue(5);
                        grid.mapController.ExecuteTile(_tile, _grid, false, false);
                    }
                }
            }
        });
		
		totalTime += 0.4f;
		
		// The counter is raised now and lowered at 0.8 seconds, which covers the wait before the
		// blast and 0.4 seconds after it.
		GameplayController.instance.gameInterceptorCount++;
		
		LeanTween.delayedCall(totalTime, () =>
		{
			GameplayController.instance.gameInterceptorCount--;
		});

		AudioController.PlaySFX("sfx_bomb");
    }
}
