/*
 * Handles a horizontal lightning gem through the same static hooks as the bomb gem: a pulsing
 * sprite with the -H suffix, a 0.1 second transform delay, and a clear that hides the tile. Its
 * activation sends lightning splashes left and right from the tile's grid.
 */
using UnityEngine;

public class HorizontalLightningGem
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
        tile.SetTileSprite("Gem" + (int)tile.tileData.tileColor + "-H");
        tile.SetTileActive(true);
        tile.SetTileEnhanceActive(false);
		tile.SetTileBundleEffect(string.Empty);
		
		// Pulses to 1.1 and back every 0.5 seconds, with no end until the tween is cancelled.
		LeanTween.scale(tile.gameObject, new Vector3(1.1f, 1.1f, 1f), 0.5f).setOnComplete(() => 
        {
			LeanTween.scale(tile.gameObject, new Vector3(1f, 1f, 1f), 0.5f);
		}).setLoopPingPong().setRepeat(-1);
    }

    public static void Activate(Grid grid)
    {
		MapController mapController = grid.mapController;
		// Without a map controller no lightning is sent, but the sound still plays.
		if (mapController != null)
		{
			CommonEffects.ActiveLightningEffectSplash(mapController, grid, Grid.Direction.LEFT);
			CommonEffects.ActiveLightningEffectSplash(mapController, grid, Grid.Direction.RIGHT);
		}
		
		AudioController.PlaySFX("sfx_elec");
    }
}
