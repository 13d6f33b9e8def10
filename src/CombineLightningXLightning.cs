/*
 * Executes both lightning tiles in argument order through the map controller, each on the grid it
 * occupies.
 */
using UnityEngine;

public class CombineLightningXLightning {

    public static void Active(MapController mapController, Tile LightningTile1, Tile LightningTile2)
    {
        mapController.ExecuteTile (LightningTile1, LightningTile1.grid);
        mapController.ExecuteTile (LightningTile2, LightningTile2.grid);
    }

}
