/*
 * Fires a magic tile combined with a normal colour. The matching tiles are collected first, then
 * the magic tile is executed, and then each collected tile gets its own delayed lightning strike.
 * GetElegibleTileList also moves each chosen tile to local z -1 as it picks it. Active raises
 * gameInterceptorCount once and lowers it in one delayed callback, so the two steps must stay
 * paired.
 */
using System.Collections.Generic;
using UnityEngine;

public class CombineMagicXNormal
{
    /// <summary>
    /// Clears the magic tile first, then strikes each eligible tile of the given colour in turn,
    /// 0.2 s apart. Play is held until the last strike lands, 0.2 s after it starts.
    /// </summary>
    public static void Active(MapController mapController, Tile magicTile, TileData.TileColor color)
    {
        // Collected before the magic tile is executed, so the candidates reflect the board as it
        // stood before that clear.
        List<Tile> tileList = GetElegibleTileList(mapController, color);
        mapController.ExecuteTile(magicTile, magicTile.grid, magicTile.tileData.tileType == TileData.TileType.MAGIC_GEM, true);
        // With no candidates the method returns before touching gameInterceptorCount or the dim
        // screen.
        if (tileList.Count == 0) return;
        float delay = 0;
        float executionDelay = 0;
        for (int i = 0; i < tileList.Count; i++)
        {
            Tile targetTile = tileList[i];
            // Skipped tiles do not advance the delay. With three usable tiles the strikes land at
            // 0.2, 0.4 and 0.6 s and the release runs at 0.8 s. If every tile is skipped,
            // executionDelay stays 0 and the release runs at 0.2 s.
            if (targetTile.isMoving==true || targetTile.isOnClearingProcess == true) continue;
            delay += 0.2f;
            LeanTween.delayedCall(targetTile.gameObject, delay, delegate ()
            {
                // Checked again when the call fires, because the tile may have started moving or
                // clearing during the wait.
                if (!targetTile.isOnClearingProcess && !targetTile.isMoving)
                    CommonEffects.LightningStrike(targetTile.grid);
            });
            if (delay > executionDelay)
                executionDelay = delay;
        }
        GameplayController.instance.gameInterceptorCount++;
        LeanTween.delayedCall(executionDelay + 0.2f, delegate ()
        {
            // The dim screen is switched off 0.5 s after the counter is lowered.
            LeanTween.delayedCall(0.5f, () => { mapController.SetDimscreenControl(false); });
            GameplayController.instance.SetExecutionDelay(0.03f);
            GameplayController.instance.gameInterceptorCount--;
        });
    }

    public static List<Tile> GetElegibleTileList(MapController mapController, TileData.TileColor color)
    {
        List<Tile> tiles = new List<Tile>();
        List<int> idList = MapUtilities.GetIDList(Grid.Direction.BOTTOM);

        for (int i = 0; i < idList.Count; i++)
        {
            Grid grid = mapController.GridList[idList[i]];
            // Gem-protected grids are passed over even when they hold a tile of the right colour.
            if (grid.isGemProtect == true) continue;
            Tile tile = grid.GetTile();
            if (tile != null)
                if (tile.isColored == true)
                    if (tile.tileData.tileColor == color)
                        if (tile.isOnClearingProcess == false)
                        {
                            tiles.Add(tile);
                            tile.transform.localPosition = new Vector3(tile.transform.localPosition.x, tile.transform.localPosition.y, -1);
                        }
        }

        return tiles;
    }
}
