/*
 * Combines two magic tiles. Both are executed, and a blackhole effect is placed at the map
 * controller's position. Every colored, unprotected tile from the ID list is reparented into the
 * blackhole, shrunk and pulled to its center, then set to value 5 and executed. The interceptor
 * count stays raised until the longest pull ends, when the blackhole is hidden.
 */
using System.Collections.Generic;
using UnityEngine;

public class CombineMagicXMagic
{
	public static void Active(MapController mapController, Tile MagicTile1, Tile MagicTile2)
	{
		List<Tile> coloredTiles = CombineMagicXMagic.GetElegibleTileList(mapController);
		mapController.ExecuteTile(MagicTile1, MagicTile1.grid, true, true);
		mapController.ExecuteTile(MagicTile2, MagicTile2.grid, true, true);
		GameObject bundleEffect = ObjectManager.Instance.GetBundleEffect("blackhole");
		bundleEffect.transform.position = mapController.transform.position;
		float maximumPullTime = 0f;
		for (int i = 0; i < coloredTiles.Count; i++)
		{
			Tile targetTile = coloredTiles[i];
			if (!targetTile.isMoving && !targetTile.isOnClearingProcess)
			{
				float range = 0f;
				// The range is a by-ref output this method does not read.
				float pullTime = CommonEffects.PreConvertingEffect(mapController.transform.localScale.x, targetTile.transform, bundleEffect.transform, ref range);
				// The pull lasts one second longer than the pre-converting effect. The longest
				// pull decides when the interceptor is released.
				pullTime += 1f;
				maximumPullTime = ((pullTime <= maximumPullTime) ? maximumPullTime : pullTime);
				// After reparenting, moveLocal to (0,0,-1) means moving to the blackhole's own
				// center at depth -1.
				targetTile.transform.SetParent(bundleEffect.transform);
				targetTile.transform.localPosition = new Vector3(targetTile.transform.localPosition.x, targetTile.transform.localPosition.y, -1f);
				LeanTweenType ease = LeanTweenType.easeInOutSine;
				LeanTween.scale(targetTile.gameObject, new Vector3(0.3f, 0.3f, 1f), pullTime).setEase(ease);
				LeanTween.moveLocal(targetTile.gameObject, new Vector3(0f, 0f, -1f), pullTime).setEase(ease).setOnUpdate(delegate(Vector2 vector2)
				{
					// Resetting the world rotation on every update stops the tile from taking on
					// the blackhole's rotation.
					targetTile.transform.eulerAngles = Vector3.zero;
				}, null).setOnComplete(delegate()
				{
					// State is checked again at completion, so a tile that started moving or
					// clearing during the pull is left alone.
					if (!targetTile.isOnClearingProcess && !targetTile.isMoving)
					{
						targetTile.SetValue(5);
						mapController.ExecuteTile(targetTile, targetTile.grid, false, true);
					}
				});
			}
		}
		GameplayController.instance.gameInterceptorCount++;
		LeanTween.delayedCall(maximumPullTime, delegate()
		{
			Blackhole blackhole = bundleEffect.GetComponent<Blackhole>();
			if (blackhole != null)
			{
				blackhole.HideBlackHole();
			}
			GameplayController.instance.SetExecutionDelay(0.03f);
			GameplayController.instance.gameInterceptorCount--;
		});
	}

	public static List<Tile> GetElegibleTileList(MapController mapController)
	{
		List<Tile> list = new List<Tile>();
		// The returned IDs are used directly as indexes into GridList.
		List<int> idList = MapUtilities.GetIDList(Grid.Direction.BOTTOM);
		for (int i = 0; i < idList.Count; i++)
		{
			Grid grid = mapController.GridList[idList[i]];
			if (grid.isGemProtect)
			{
				continue;
			}

			Tile tile = grid.GetTile();
			if (tile != null && tile.isColored)
			{
				list.Add(tile);
			}
		}

		return list;
	}
}
