/*
 * Runs an arcade objective in stages over successive ProcessChecker calls: first it recounts
 * backplane grids until none remains, then it turns a free grid early in the sweep for the
 * direction opposed to BOTTOM into a TREASURE star tile and marks the collector grids, and last it
 * waits for that tile to sit on a collector. Reaching a collector removes the star, sets the
 * completion flag and hands the end of the game to GameplayController after a short animation.
 * ProcessChecker returns false on every path, so progress is read through IsCompleted and the
 * plane counters.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectiveCheckerArcade : IObjectiveChecker
{
    public MapController mapController;
    public Objective objective;
    private bool isCompleted = false;

    /// <summary>
    /// Set once every backplane is gone and never reset, so the counting stage does not run again.
    /// </summary>
    private bool clearedAllBackPlane = false;

    /// <summary>
    /// Backplane grids counted once at construction whatever their remaining strength; the cleared
    /// count is measured against it.
    /// </summary>
    public int totalPlaneCount = 0;
    public int clearedPlaneCount = 0;
    public int remainPlaneCount;

    /// <summary>
    /// The tile turned into the star; null before spawning and again after collection, by which
    /// point isCompleted stops further processing.
    /// </summary>
    public Tile starTile = null;

    /// <summary>
    /// Filled only by SetCollectorGrids when the star spawns, and read only while starTile is set.
    /// </summary>
    private List<Grid> CollectorGrids;

    public ObjectiveCheckerArcade(MapController mc, Objective obj)
    {
        mapController = mc;
        objective = obj;

        isCompleted = false;

        clearedAllBackPlane = false;
        totalPlaneCount = 0;
        clearedPlaneCount = 0;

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
    /// fakeSwap calls and calls after completion change nothing. Each real call advances at most
    /// one stage, so the call that sees the last backplane cleared returns before spawning and the
    /// star appears on the next call.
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

        if (isCompleted)
        {
            return false;
        }

        if (!clearedAllBackPlane) // check if all backplanes are removed
        {
            // A backplane grid counts as remaining while its gridPassiveModData is above zero.
            // Example: 12 planes at start with 5 still above zero gives remainPlaneCount 5 and
            // clearedPlaneCount 7.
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

            clearedAllBackPlane = currPlaneCount <= 0;

            remainPlaneCount = currPlaneCount;
            clearedPlaneCount = totalPlaneCount - currPlaneCount;

            return false;
        }

        if (clearedAllBackPlane && starTile == null)
        {
            SpawnStarTile();

            return false;
        }

        if (starTile != null) // check if star tile gets to collector zone
        {
            // Each collector is checked for holding the very star tile object; only the first hit
            // is handled.
            for (int q = 0; q < CollectorGrids.Count; q++)
            {
                var cg = CollectorGrids[q];
                var cgt = cg.GetTile();
                if (cgt == null)
                {
                    continue;
                }

                if (cgt == starTile)
                {
                    KillStarTile(cgt);
                    break;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Executes and clears the star, marks the objective complete and sets GameplayController flags
    /// that stop input and lead to the game's end, with a 1.8 second execution delay. A copy of the
    /// star's render spins, moves toward x = 0, y = 0 and grows over 1.5 seconds; after 1 second it
    /// begins a 0.5 second fade and FinalizeGameResult is called. The copy is taken before t.Clear
    /// runs.
    /// </summary>
    private void KillStarTile(Tile t)
    {
        mapController.ExecuteTile(t, t.grid, false, true);
        mapController.tileManager.OnTileCleared(t);

        starTile = null;
        isCompleted = true;

        float delayTimer = 1.5f;
        float postDelay = 0.3f;

        GameplayController.instance.SetExecutionDelay(postDelay + delayTimer);
        GameplayController.instance.isReceivingInput = false;
        GameplayController.instance.finalTryFlag = true; // flag for end game
        GameplayController.instance.bonusingFlag = true;
        GameplayController.instance.dropFlag = false; // override flag
        GameplayController.instance.mapController.isObjectiveFinished = true;      // override flag

        GameObject fakeObj = GameObject.Instantiate(t.mainRender.gameObject);
        fakeObj.transform.position = t.transform.position;
        LeanTween.rotateAround(fakeObj, Vector3.back, 360, delayTimer);
        LeanTween.move(fakeObj, new Vector3(0, 0, t.transform.position.z - 0.5f), delayTimer);
        LeanTween.scale(fakeObj, new Vector3(8, 8, 1), delayTimer);
        LeanTween.delayedCall(delayTimer - 0.5f, () =>
        {
            LeanTween.alpha(fakeObj, 0f, 0.5f).setSprite(); // this is extension
            GameplayController.instance.FinalizeGameResult();
        });

        t.Clear();

        AudioController.PlaySFX("sfx_starout");
    }

    /// <summary>
    /// Collects ids from GetIDList for the direction opposed to BOTTOM whose grids are gem
    /// containers not blocking gem moves, stopping once nine are found, and picks one at random;
    /// integer Random.Range excludes its upper bound, so any collected id can be chosen. The tile
    /// there becomes a TREASURE tile, is placed at y = 10 scaled up, and is tweened onto the board.
    /// </summary>
    private void SpawnStarTile()
    {
        var opposedDir = Grid.GetOpposedDir(Grid.Direction.BOTTOM);
        var ids = MapUtilities.GetIDList(opposedDir);

        List<int> availableForFillIDs = new List<int>();
        for (int q = 0; q < ids.Count; q++)
        {
            Grid g = mapController.GridList[ids[q]];
            if (g.isGemContainer && !g.isBlockGemMove)
            {
                availableForFillIDs.Add(ids[q]);
                if (availableForFillIDs.Count > 8)
                {
                    break;
                }
            }
        }

        #region grid fill

        Grid selectedGrid = mapController.GridList[availableForFillIDs[Random.Range(0, availableForFillIDs.Count)]];
        if (selectedGrid != null)
        {
            Tile t = selectedGrid.GetTile();
            float delayTimer = 0f;

            t.transform.position = new Vector3(0, 10f, t.transform.position.z - 0.5f);
            t.transform.localScale = new Vector3(3f, 3f, 1);

            TileData fillData = new TileData(TileData.TileType.TREASURE, TileData.TileColor.ORANGE, 1);
            t.TransformInto(fillData);

            starTile = t;

            // Rerunning the move scan refreshes the hint pair now that a tile has changed type.
            GameplayController.instance.mapController.mapConditionChecker.CheckAvailableMove();

            AudioController.PlaySFX("sfx_combo");

            LeanTween.scale(starTile.gameObject, new Vector3(6f, 6f, 1f), 1f);
            LeanTween.move(starTile.gameObject, new Vector2(0f, 0f), 1f).setOnComplete(() =>
                {
                    LeanTween.moveLocal(t.gameObject, new Vector3(0, 0f, t.transform.localPosition.z + 0.5f), 1f);
                    LeanTween.rotateAround(t.gameObject, Vector3.back, 360f * 2, 1f);
                    LeanTween.scale(t.gameObject, new Vector3(1f, 1f, 1f), 1f);
                }
            );

            delayTimer += 2f;

            LeanTween.delayedCall(delayTimer, () =>
                {
                    LeanTween.moveLocalX(Camera.main.gameObject, 0.1f, 0.2f).setEase(LeanTweenType.easeShake);
                });

            // On level 1 of world 1 a tutorial popup is shown, and the chosen grid is moved to z =
            // -7.1 and registered in the popup's modifiedGrids.
            LeanTween.delayedCall(delayTimer, () =>
                {
                    if (GameManager.Instance.Level == 1 && GameManager.Instance.World == 1) // force tutorial popup
                    {
                        TutorialData td = GameMessageManager.Instance.popupTutorial.tutorialDatabase.GetTutorialArcade(0, 0);
                        if (td != null)
                        {
                            GameMessageManager.Instance.ShowPopup(GameMessageManager.Instance.popupTutorial, true);

                            GameMessageManager.Instance.popupTutorial.ShowTutorial(td);
                            selectedGrid.transform.localPosition = new Vector3(selectedGrid.transform.localPosition.x, selectedGrid.transform.localPosition.y, -7.1f);
                            GameMessageManager.Instance.popupTutorial.modifiedGrids.Add(selectedGrid);
                        }
                    }
                });

            // The interceptor count stays raised for the 2 second intro; the delayed call lowers
            // it again.
            GameplayController.instance.gameInterceptorCount++;
            LeanTween.delayedCall(delayTimer, () =>
                {
                    GameplayController.instance.gameInterceptorCount--;
                });
        }
        else
        {
            Debug.LogError("wtf?");
        }

        #endregion

        SetCollectorGrids();
    }

    /// <summary>
    /// For each column, starts at its y = 0 cell from GetGroupStartIDList(BOTTOM) and steps in the
    /// direction opposed to BOTTOM past NULL_GRID cells; the first other grid becomes a collector
    /// and gets a shiny_border effect. A column whose walk runs off the board gets no collector.
    /// </summary>
    private void SetCollectorGrids()
    {
        CollectorGrids = new List<Grid>();

        var opposedDir = Grid.GetOpposedDir(Grid.Direction.BOTTOM);
        var idGroupStart = MapUtilities.GetGroupStartIDList(Grid.Direction.BOTTOM);
        for (int q = 0; q < idGroupStart.Count; q++)
        {
            var checkGrid = mapController.GridList[idGroupStart[q]];
            while (checkGrid.gridData.gridType == GridData.GridType.NULL_GRID)
            {
                checkGrid = checkGrid.GetGridInDir(opposedDir);
                if (checkGrid == null)
                {
                    break;
                }
            }
            if (checkGrid != null)
            {
                // normal gem container found

                CollectorGrids.Add(checkGrid);

                var shine = ObjectManager.Instance.GetBundleEffect("shiny_border");

                shine.transform.SetParent(checkGrid.transform, false);
                shine.transform.localPosition = Vector3.zero;
            }
        }
    }
}
