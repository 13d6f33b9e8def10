/*
 * Tracks a backplane objective: the constructor counts NORMAL_GRID cells carrying BACKPLANE_GRID,
 * and each real ProcessChecker call recounts those whose gridPassiveModData is still above zero.
 * The objective completes when that recount reaches zero; ProcessChecker returns false on every
 * path, so callers read IsCompleted and the plane counters.
 */
using UnityEngine;

public class ObjectiveCheckerBackplanes : IObjectiveChecker
{
    public MapController mapController;
    public Objective objective;
    private bool isCompleted = false;

    public int totalPlaneCount = 0;
    public int clearedPlaneCount = 0;
    public int remainPlaneCount = 0;

    public ObjectiveCheckerBackplanes(MapController mc, Objective obj)
    {
        mapController = mc;
        objective = obj;

        isCompleted = false;
        totalPlaneCount = 0;
        clearedPlaneCount = 0;
        remainPlaneCount = 0;

        for (int q = 0; q < mapController.GridList.Count; q++)
        {
            if (mapController.GridList[q].gridData.gridType == GridData.GridType.NORMAL_GRID)
            {
                if (mapController.GridList[q].gridData.gridPassiveModType == GridData.GridPassiveModType.BACKPLANE_GRID)
                {
                    totalPlaneCount++;
                }
            }
        }

    }

    public bool IsCompleted()
    {
        return isCompleted;
    }


    /// <summary>
    /// Skipped after completion or for a fakeSwap, leaving the counters as they were. Example: 8
    /// planes at start with 3 still above zero gives remainPlaneCount 3 and clearedPlaneCount 5.
    /// </summary>
    public bool ProcessChecker(bool fakeSwap = false)
    {
        if (isCompleted)
        {
            return false;
        }

        if (fakeSwap)
        {
            return false;
        }

        int currPlaneCount = 0;
        for (int q = 0; q < mapController.GridList.Count; q++)
        {
            if (mapController.GridList[q].gridData.gridType == GridData.GridType.NORMAL_GRID)
            {
                if (mapController.GridList[q].gridData.gridPassiveModType == GridData.GridPassiveModType.BACKPLANE_GRID)
                {
                    if (mapController.GridList[q].gridData.gridPassiveModData > 0)
                    {
                        currPlaneCount++;
                    }
                }
            }
        }

        isCompleted = currPlaneCount <= 0;

        remainPlaneCount = currPlaneCount;
        clearedPlaneCount = totalPlaneCount - currPlaneCount;

        return false;
    }
}
