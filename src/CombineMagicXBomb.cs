/*
 * Turns a random set of normal gems that share the bomb tile's color into bomb gems. Each target
 * gets a magic bullet from the magic tile on a staggered schedule, and it becomes a bomb gem after
 * the flight and the transform delay. A final delayed call waits for the latest conversion, queues
 * the bomb tile and the selected tiles for cascading, and only then executes the magic tile.
 */
using UnityEngine;
using System.Collections.Generic;

public class CombineMagicXBomb{

    public static void Active(MapController mapController, Tile MagicTile, Tile BombTile)
    {
        
        List<Tile> coloredTiles = GetElegibleTileList(mapController, BombTile.tileData.tileColor);

        float maximumExecutionTime = 0;
        // This starts one step negative so the first accepted tile launches at 0; with step T,
        // accepted tiles launch at 0, T, 2T, and skipped tiles leave no gap.
        float launchTime = -GameConsts.TIME_BETWEEN_MAGIC_HITS;

        for (int i=0;i<coloredTiles.Count;i++) {

            // Because this is declared inside the loop, each delayed closure captures its own
            // target.
            Tile targetTile = coloredTiles [i];
            if (targetTile.isMoving || targetTile.isOnClearingProcess) {
                continue;
            }

            launchTime += GameConsts.TIME_BETWEEN_MAGIC_HITS;
            float executionTime = launchTime;
            float effTime = 1.5f;

            // Conversion waits for the 1.5 second flight; for example, a launch at 0.2 converts at
            // 1.7 plus the transform delay.
            executionTime += effTime;

            Vector3 rootPostion = MagicTile.transform.position + new Vector3 (0, 0, -1);
            LeanTween.delayedCall (launchTime, () => {

                AudioController.PlaySFX("sfx_throw");
                GameObject bullet = ObjectManager.Instance.GetBundleEffect("magicBullet");

                Vector3 pos = new Vector3(targetTile.transform.position.x, targetTile.transform.position.y, rootPostion.z);

                Vector3 offsetPosition = new Vector3(0, 0, -1);
                bullet.transform.position = rootPostion + offsetPosition;

                TrailingBullet bulletControler = bullet.GetComponent<TrailingBullet> ();
                bulletControler.SetSpriteVisible (true);
                bulletControler.SetParticleEmit(true);
                bulletControler.SetTrailEmit (true);

                float dx = pos.x - rootPostion.x;
                float dy = pos.y - rootPostion.y;

                float randomX = UnityEngine.Random.Range(-4f, 4f);
                float randomY = UnityEngine.Random.Range(-4f, 4f);
                // The control point overshoots the target by 30% of the root-to-target offset,
                // plus up to 4 units of random jitter on each axis.
                float controlPointX = pos.x + dx * 0.3f + randomX;
                float controlPointY = pos.y + dy * 0.3f + randomY;
                
                // Clamping keeps the curve within 4.2 by 5.5 either way; pos.x 3 with dx 3 and
                // jitter 2 gives 5.9, which is cut to 4.2.
                float xmax = 4.2f;
                float ymax = 5.5f;
                if (controlPointX > xmax) {
                    controlPointX = xmax;
                }
                if (controlPointX < -xmax) {
                    controlPointX = -xmax;
                }
                
                if (controlPointY > ymax) {
                    controlPointY = ymax;
                }
                if (controlPointY < -ymax) {
                    controlPointY = -ymax;
                }

                Vector3 control = new Vector3(controlPointX, controlPointY, rootPostion.z);

                // LeanTween splines treat the first and last points as handles, so the ends are
                // doubled to make the bullet start at the root and stop on the target.
                Vector3[] path = new Vector3[] {
                    rootPostion, 
                    rootPostion,
                    control,
                    pos,
                    pos
                };
                LeanTween.moveSpline (bullet.gameObject, path, effTime).setOnComplete (() => {
                    
                    bulletControler.SetSpriteVisible(false);
                    bulletControler.SetParticleEmit(false);
                    bulletControler.SetTrailEmit (false);

                    // The bullet returns to the pool 1.5 seconds after arrival, and its sprite is
                    // switched back on so its next use starts visible.
                    LeanTween.delayedCall (1.5f, () => {
                        ObjectManager.Instance.ReturnBundleEffect(bullet);
                        bulletControler.SetSpriteVisible (true);
                    });
                });
            });


            executionTime += GameConsts.TIME_TRANSFORM_SPECIAL_TILE;
            LeanTween.delayedCall (executionTime, () => {
                targetTile.SetTileProperties(TileData.TileType.BOMB_GEM, targetTile.tileData.tileColor, targetTile.tileData.tileHealth);	//bomb gem property

                AudioController.PlaySFX("sfx_makeprop");

            });

            if (executionTime > maximumExecutionTime) {
                maximumExecutionTime = executionTime;
            }
        }

        GameplayController.instance.gameInterceptorCount ++;
        LeanTween.delayedCall(maximumExecutionTime, () => {
            GameplayController.instance.SetExecutionDelay(0.03f);

            GameplayController.instance.gameInterceptorCount --;
            // Every listed tile is queued, including the ones skipped above as moving or clearing;
            // the magic tile executes only after that, with its own effect ignored.
            mapController.tileManager.cascadingTiles.Add(BombTile);
            mapController.tileManager.cascadingTiles.AddRange(coloredTiles);

            mapController.ExecuteTile(MagicTile, MagicTile.grid, ignoreEffect: true);
        });
    }

    /// <summary>
    /// Collects normal gems of the given color from unprotected grids, then drops random entries
    /// until the count is within the conversion limit; for example, 9 matches with a limit of 6
    /// lose 3 random tiles.
    /// </summary>
    public static List<Tile> GetElegibleTileList(MapController mapController, TileData.TileColor gemColor)
    {
        List<Tile> elegibleTileList = new List<Tile>();

        for (int i=0;i<mapController.GridList.Count;i++) {

            Grid grid = mapController.GridList [i];

            if (grid.isGemProtect) {
                continue;
            }

            Tile gridTile = grid.GetTile();

            if (gridTile != null && gridTile.isColored && gridTile.tileData.tileColor == gemColor && gridTile.tileData.tileType == TileData.TileType.NORMAL_GEM) {

                elegibleTileList.Add (gridTile);
            }
        }

        //limit to 6 gems
        while (elegibleTileList.Count > GameConsts.MULTIPLIER_MAX_SPECIAL_TILE_CONVERT) {
            elegibleTileList.RemoveAt (Random.Range (0, elegibleTileList.Count));
        }

        return elegibleTileList;
    }
}
