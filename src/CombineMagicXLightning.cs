/*
 * Combines a magic tile with a lightning tile. Active finds normal gems of the lightning tile's
 * color, capped in number, and executes the magic tile. It then fires a curved bullet from the
 * magic tile to each target in staggered order and turns each target into a horizontal or vertical
 * lightning gem. All timing runs through LeanTween delayed calls. The game interceptor count stays
 * raised until the latest conversion, when the lightning tile and the targets are queued for
 * cascading.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CombineMagicXLightning
{
	public static void Active(MapController mapController, Tile MagicTile, Tile LightningTile)
	{
		List<Tile> coloredTiles = CombineMagicXLightning.GetElegibleTileList(mapController, LightningTile.tileData.tileColor);
		mapController.ExecuteTile(MagicTile, MagicTile.grid, true, true);
		float maximumExecutionTime = 0f;
		// Starting one interval below zero makes the first launched tile fire at 0 and each later
		// one an interval after it. Tiles skipped because they are moving or clearing do not
		// advance this clock.
		float launchTime = -GameConsts.TIME_BETWEEN_MAGIC_HITS;
		for (int i = 0; i < coloredTiles.Count; i++)
		{
			Tile targetTile = coloredTiles[i];
			if (!targetTile.isMoving && !targetTile.isOnClearingProcess)
			{
				launchTime += GameConsts.TIME_BETWEEN_MAGIC_HITS;
				float executionTime = launchTime;
				float effTime = 1.5f;
				// The landing time is the launch time plus the 1.5 s flight. For example, the
				// third launched bullet lands at 2 intervals plus 1.5 s.
				executionTime += effTime;
				Vector3 rootPostion = MagicTile.transform.position + new Vector3(0f, 0f, -1f);
				LeanTween.delayedCall(launchTime, delegate()
				{
					AudioController.PlaySFX("sfx_throw");
					GameObject bullet = ObjectManager.Instance.GetBundleEffect("magicBullet");
					Vector3 pos = new Vector3(targetTile.transform.position.x, targetTile.transform.position.y, rootPostion.z);
					Vector3 offsetPosition = new Vector3(0f, 0f, -1f);
					bullet.transform.position = rootPostion + offsetPosition;
					TrailingBullet bulletControler = bullet.GetComponent<TrailingBullet>();
					bulletControler.SetSpriteVisible(true);
					bulletControler.SetParticleEmit(true);
					bulletControler.SetTrailEmit(true);
					float dx = pos.x - rootPostion.x;
					float dy = pos.y - rootPostion.y;
					float randomX = UnityEngine.Random.Range(-4f, 4f);
					float randomY = UnityEngine.Random.Range(-4f, 4f);
					// The control point is pushed past the target by 30% of the root-to-target
					// offset, plus up to 4 units of jitter, then clamped to ±4.2 by ±5.5. For
					// example, root (0,0), target (2,1) and zero jitter give (2.6,1.3).
					float x = pos.x + dx * 0.3f + randomX;
					float y = pos.y + dy * 0.3f + randomY;
					float xmax = 4.2f;
					float ymax = 5.5f;
					if (x > xmax)
					{
						x = xmax;
					}
					if (x < -xmax)
					{
						x = -xmax;
					}
					if (y > ymax)
					{
						y = ymax;
					}
					if (y < -ymax)
					{
						y = -ymax;
					}
					Vector3 control = new Vector3(x, y, rootPostion.z);
					// LeanTween splines use the first and last points only as control handles, so
					// repeating them makes the bullet start at the root and end on the target.
					Vector3[] path = new Vector3[]
					{
						rootPostion,
						rootPostion,
						control,
						pos,
						pos
					};
					LeanTween.moveSpline(bullet.gameObject, path, effTime).setOnComplete(delegate()
					{
						bulletControler.SetSpriteVisible(false);
						bulletControler.SetParticleEmit(false);
						bulletControler.SetTrailEmit(false);
						// The bullet returns to the pool 1.5 s after landing. Its sprite is
						// switched back on so it is visible when reused.
						LeanTween.delayedCall(1.5f, delegate()
						{
							ObjectManager.Instance.ReturnBundleEffect(bullet);
							bulletControler.SetSpriteVisible(true);
						});
					});
				});
				executionTime += GameConsts.TIME_TRANSFORM_SPECIAL_TILE;
				LeanTween.delayedCall(executionTime, delegate()
				{
					// Either orientation is chosen with equal odds, and the color and health stay
					// the same.
					targetTile.SetTileProperties((UnityEngine.Random.Range(0, 2) != 0) ? TileData.TileType.LIGHTNING_GEM_HORIZONTAL : TileData.TileType.LIGHTNING_GEM_VERTICAL, targetTile.tileData.tileColor, targetTile.tileData.tileHealth);
					AudioController.PlaySFX("sfx_makeprop");
				});
				if (executionTime > maximumExecutionTime)
				{
					maximumExecutionTime = executionTime;
				}
			}
		}
		// This is raised before scheduling and lowered only in the final callback at the latest
		// conversion time.
		GameplayController.instance.gameInterceptorCount++;
		LeanTween.delayedCall(maximumExecutionTime, delegate()
		{
			GameplayController.instance.SetExecutionDelay(0.03f);
			GameplayController.instance.gameInterceptorCount--;
			mapController.tileManager.cascadingTiles.Add(LightningTile);
			// The whole capped list is queued, including tiles skipped above for moving or
			// clearing.
			mapController.tileManager.cascadingTiles.AddRange(coloredTiles);
		});
	}

	public static List<Tile> GetElegibleTileList(MapController mapController, TileData.TileColor gemColor)
	{
		List<Tile> list = new List<Tile>();
		for (int i = 0; i < mapController.GridList.Count; i++)
		{
			Grid grid = mapController.GridList[i];
			if (grid.isGemProtect)
			{
				continue;
			}

			Tile tile = grid.GetTile();
			if (tile != null && tile.isColored && tile.tileData.tileColor == gemColor && tile.tileData.tileType == TileData.TileType.NORMAL_GEM)
			{
				list.Add(tile);
			}
		}

		// Random entries are dropped until no more than the cap remain. For example, 7 matches
		// with a cap of 5 means two random removals.
		while (GameConsts.MULTIPLIER_MAX_SPECIAL_TILE_CONVERT < list.Count)
		{
			list.RemoveAt(UnityEngine.Random.Range(0, list.Count));
		}

		return list;
	}
}
