/*
 * Static board effects that clear tiles over time and animate a visual to match. The two lightning
 * sweeps walk from a root grid in one direction and execute each free tile after a growing delay.
 * Each sweep holds gameInterceptorCount raised until its last scheduled delay, then sends a pooled
 * object 10.5 steps along the same line. LightningStrike clears a single tile after a thunder
 * effect, and PreConvertingEffect turns a distance into a travel time. DropClone throws a spinning
 * copy of an object off the board along a random curve.
 */
using System.Collections.Generic;
using UnityEngine;

public class CommonEffects
{
    public static void ActiveLightningEffectSplash(MapController mapController, Grid root, Grid.Direction direction)
    {
        if (root == null) return;
        List<Grid> affectedGridList = new List<Grid>();

        // Walks until the board edge returns null. The check against root stops the walk if the
        // chain of neighbours loops back to the start.
        for (Grid target = root.GetGridInDir(direction); target != null && target != root; target = target.GetGridInDir(direction))
            affectedGridList.Add(target);

        float SCALED = 0.05f;
        // Delays scale with the drop-time modifier m. The first grid fires at 0.075m, and each
        // further grid adds 0.05m, so the k-th grid fires at 0.025m + 0.05m·k.
        float lastDelay = 0, delay = SCALED / 2 * Grid.GetDropTimeModifierWithDirection(direction);
        for (int i = 0; i < affectedGridList.Count; i++)
        {
            Grid targetGrid = affectedGridList[i];
            Tile targetTile = targetGrid.GetTile();
            delay += SCALED * Grid.GetDropTimeModifierWithDirection(direction);
            // Tiles that are moving or clearing at scheduling time are never executed, but their
            // time slot is still used up.
            if (targetTile != null && targetTile.isMoving == false && targetTile.isOnClearingProcess == false)
            {
                LeanTween.delayedCall(targetTile.gameObject, delay, delegate ()
                {
                    if (!targetTile.isOnClearingProcess && !targetTile.isMoving)
                    {
                        targetTile.SetValue(5);
                        mapController.ExecuteTile(targetTile, targetGrid, false, false);
                    }
                });
                if (delay > lastDelay)
                    lastDelay = delay;
            }
            else if (delay > lastDelay)
            {
                lastDelay = delay;
            }
        }
        GameplayController.instance.gameInterceptorCount++;
        LeanTween.delayedCall(lastDelay, delegate ()
        {
            GameplayController.instance.SetExecutionDelay(0.03f);
            GameplayController.instance.gameInterceptorCount--;
        });


        // The visual always travels 10.5 steps, however many grids the line really holds.
        GameObject effectBearer = ObjectManager.Instance.GetBundleEffect("stripe");

        Vector2 step = Grid.GetMapStepWithDirection(direction);

        Vector3 fromPosition = root.transform.position + new Vector3(0, 0, -1);
        Vector3 toPosition = new Vector3(root.transform.position.x + step.x * 10.5f,
                                         root.transform.position.y + step.y * 10.5f, -2);
        // With m = 1 this is 10.5 × 0.05 = 0.525 s, close to the 0.075 + 0.05·k timing of the tile
        // clears.
        float duration = 10.5f * SCALED * Grid.GetDropTimeModifierWithDirection(direction);
        

        effectBearer.transform.position = fromPosition;
        Vector3 difference = fromPosition - toPosition;
        // The angle is taken from the end point back to the start. A step of (1, 0) gives atan2(0,
        // -10.5) = 180 degrees.
        float rotationZ = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;
        effectBearer.transform.rotation = Quaternion.AngleAxis(rotationZ, Vector3.forward);
        // The ping-pong scale never ends on its own; the completion handler cancels it before the
        // object goes back to the pool.
        LeanTween.scale(effectBearer, new Vector3(4,1,1),duration/2).setLoopPingPong();
        LeanTween.move(effectBearer.gameObject, toPosition, duration).setOnComplete(() => { LeanTween.cancel(effectBearer); ObjectManager.Instance.ReturnUnknownThings(effectBearer); });
    }


    public static void ActiveLightningEffectObjectFly(MapController mapController, Grid root, Grid.Direction direction, GameObject effectBearer=null)
    {
        if (root == null) return;
        List<Grid> affectedGridList = new List<Grid>();

        for (Grid target = root.GetGridInDir(direction); target != null && target != root; target = target.GetGridInDir(direction))
            affectedGridList.Add(target);

        // Here the k-th grid fires at 0.05m + 0.1m·k, using the projectile speed of 0.1 per grid.
        float lastDelay = 0, delay = 0.05f * Grid.GetDropTimeModifierWithDirection(direction);
        for (int i = 0; i < affectedGridList.Count; i++)
        {
            Grid targetGrid = affectedGridList[i];
            Tile targetTile = targetGrid.GetTile();
            delay += GameConsts.SPEED_LIGHTNING_PROJECTILE_PER_GRID * Grid.GetDropTimeModifierWithDirection(direction);
            if (targetTile != null && targetTile.isMoving == false && targetTile.isOnClearingProcess == false)
            {
                LeanTween.delayedCall(targetTile.gameObject, delay, delegate ()
                {
                    if (!targetTile.isOnClearingProcess && !targetTile.isMoving)
                    {
                        targetTile.SetValue(5);
                        mapController.ExecuteTile(targetTile, targetGrid, false, false);
                    }
                });
                // Unlike the splash sweep, only grids with a scheduled tile extend lastDelay, so
                // trailing empty grids do not lengthen the hold.
                if (delay > lastDelay)
                    lastDelay = delay;
            }
        }
        GameplayController.instance.gameInterceptorCount++;
        LeanTween.delayedCall(lastDelay, delegate ()
        {
            GameplayController.instance.SetExecutionDelay(0.03f);
            GameplayController.instance.gameInterceptorCount--;
        });


        // A caller may pass its own object. Otherwise a pooled sprite effect is taken and set to
        // lightning_shoot. Either way the object is handed to ReturnUnknownThings when the move
        // ends.
        if (effectBearer == null)
        {
            SpriteEffectController sec = ObjectManager.Instance.GetSpriteEffect();
            sec.ActiveEffect("lightning_shoot");
            effectBearer = sec.gameObject;
        }

        Vector2 step = Grid.GetMapStepWithDirection(direction);

        Vector3 fromPosition = root.transform.position + new Vector3(0, 0, -1);
        Vector3 toPosition = new Vector3(root.transform.position.x + step.x * 10.5f,
                                         root.transform.position.y + step.y * 10.5f, -2);
        float duration = 10.5f * GameConsts.SPEED_LIGHTNING_PROJECTILE_PER_GRID * Grid.GetDropTimeModifierWithDirection(direction);


        effectBearer.transform.position = fromPosition;
        Vector3 difference = fromPosition - toPosition;
        float rotationZ = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;
        effectBearer.transform.rotation = Quaternion.AngleAxis(rotationZ, Vector3.forward);
        LeanTween.move(effectBearer.gameObject, toPosition, duration).setOnComplete(() => { ObjectManager.Instance.ReturnUnknownThings(effectBearer); });
    }

    /// <summary>
    /// Returns the travel time for the scaled flat distance between two transforms and writes that
    /// distance to getRange. A distance of 2.56 at scaleRate 1 gives 2.56 / 1.28 = 2 grids, times
    /// 0.2 = 0.4 s.
    /// </summary>
    public static float PreConvertingEffect(float scaleRate, Transform rootTile, Transform targetTile, ref float getRange)
    {
        float range = Vector2.Distance(new Vector2(rootTile.position.x, rootTile.position.y), new Vector2(targetTile.position.x, targetTile.position.y));
        range *= scaleRate;

        float perTime = range / GameConsts.GRID_SIZE * GameConsts.SPEED_PER_GRID;
        getRange = range;
        return perTime;
    }

    public static void LightningStrike(Grid root)
    {
        // Returns silently when there is no grid, the grid cannot hold gems, or it is empty.
        if (root == null) return;
        if (!root.isGemContainer) return;
        Tile tile = root.GetTile();
        if (tile == null) return;

        float delay = 0;
        SpriteEffectController sec = ObjectManager.Instance.GetSpriteEffect();
        sec.transform.position = tile.transform.position;
        // The thunder effect and the sound start at once, while the tile is executed 0.2 s later.
        // The tile is captured now, not looked up again then.
        sec.ActiveEffect("thunder");
        delay += 0.2f;
        LeanTween.delayedCall(delay, delegate () {
            tile.SetValue(5);
            root.mapController.ExecuteTile(tile, root, false, true);
            // After executing the tile, the counter is held raised for 0.1 s.
            GameplayController.instance.gameInterceptorCount++;
            LeanTween.delayedCall(0.1f, delegate ()
            {
                GameplayController.instance.gameInterceptorCount--;
            });
        });

        AudioController.PlaySFX("sfx_dash");
    }

    public static GameObject DropClone(GameObject obj, Grid.Direction dir, float minRange, float delta, float back = 1)
    {
        GameObject clone = GameObject.Instantiate(obj);
        clone.transform.position = obj.transform.position;
        Vector2 step = Grid.GetMapStepWithDirection(dir);
        // Random.Range with ints excludes the upper bound, so this is an even pick between 0 and
        // 1.
        bool isPositive = UnityEngine.Random.Range(0, 2) == 0 ? true : false;

        // The sideways offset has magnitude between minRange and minRange + delta, with a random
        // sign.
        float doDelta = isPositive ? -minRange - UnityEngine.Random.Range(0f, delta) : minRange + UnityEngine.Random.Range(0f, delta);

        // Across the travel axis the clone keeps its coordinate plus the offset. Along it the end
        // is fixed at ±10 in world units, not relative to the start. For a step of (1, 0) this
        // gives x = 10 and y = start y + offset.
        Vector3 finalPosition = new Vector3(Mathf.Abs(step.y) * clone.transform.position.x + step.x * 10f + Mathf.Abs(step.y) * doDelta,
                                            Mathf.Abs(step.x) * clone.transform.position.y + step.y * 10f + Mathf.Abs(step.x) * doDelta,
                                            clone.transform.position.z);

        // The middle control point sits half-way between start and end across the axis. Along the
        // axis it is pulled back by back × step, so the clone first swings opposite to its travel
        // direction.
        Vector3 randomCurve = new Vector3((clone.transform.position.x + finalPosition.x) / 2 * Mathf.Abs(step.y)
                + (clone.transform.position.x - back * step.x) * Mathf.Abs(step.x),
                (clone.transform.position.y + finalPosition.y) / 2 * Mathf.Abs(step.x)
                + (clone.transform.position.y - back * step.y) * Mathf.Abs(step.y),
                clone.transform.position.z);


        // Start and end are repeated because LeanTween splines use the first and last points only
        // as control handles.
        Vector3[] paths = new Vector3[] { clone.transform.position, clone.transform.position, randomCurve, finalPosition, finalPosition };
        LeanTween.moveSpline(clone, paths, 1.5f).setOnComplete(delegate () { GameObject.Destroy(clone); });

        // The spin is set for 2 s, but the clone is destroyed when the 1.5 s move completes.
        LeanTween.rotateAround(clone, Vector3.back, 700, 2);
        return clone;
    }
}
