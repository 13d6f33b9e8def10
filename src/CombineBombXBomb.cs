/*
 * Executes both bomb tiles through the map controller, each on its own grid.
 */
using UnityEngine;

public class CombineBombXBomb {

    public static void Active(MapController mapController, Tile BombTile1, Tile BombTile2)
    {

        mapController.ExecuteTile (BombTile1, BombTile1.grid);
        mapController.ExecuteTile (BombTile2, BombTile2.grid);
    }
}
