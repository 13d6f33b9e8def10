/*
 * Executes the bomb tile, then the lightning tile, each on its own grid.
 */
using UnityEngine;

public class CombineBombXLightning{

    public static void Active(MapController mapController, Tile BombTile, Tile LightningTile)
    {
        mapController.ExecuteTile (BombTile, BombTile.grid);
        mapController.ExecuteTile (LightningTile, LightningTile.grid);
    }

}
