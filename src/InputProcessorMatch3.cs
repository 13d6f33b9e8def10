/*
 * Finds and resolves runs of same-coloured tiles after a swap or during a cascade. ProcessInput
 * sends SWAP to ProcessSwap and CASCADE to ProcessCascade; any other type returns false. A swap of
 * two special-activable tiles, or one involving a MAGIC_GEM, goes to a MapController combine
 * effect. Otherwise each grid goes through ActiveMatchProcessAt, which uses FindMatchInfoAt to
 * measure runs, chooses an anchor tile, asks MapController to upgrade it and executes every
 * matched tile. The four lists are allocated once and cleared and refilled on each use.
 */
using UnityEngine;
using System.Collections.Generic;


public class InputProcessorMatch3 : IGameInputProcessor
{
    private MapController mapController;
    // Used in finding matches
    List<Grid> matchedList;
    /// <summary>
    /// additionalList holds runs found through a better anchor, boundCheckTempList is scratch for
    /// each neighbour's rescan, and findMatchTempList holds one direction's run inside
    /// FindMatchInfoAt.
    /// </summary>
    List<Grid> additionalList;
    List<Grid> boundCheckTempList;
    List<Grid> findMatchTempList;

    public InputProcessorMatch3(MapController mapControl)
    {
        this.mapController = mapControl;
        matchedList = new List<Grid>(32);
        additionalList = new List<Grid>(32);
        boundCheckTempList = new List<Grid>(32);
        findMatchTempList = new List<Grid>(32);
    }

    #region implemented abstract members of IGameInputProcessor

    /// <summary>
    /// For SWAP the list must hold at least two grids; true means something matched or a
    /// combination was triggered.
    /// </summary>
    public bool ProcessInput (List<Grid> grids, GameEnum.ProcessType processType = GameEnum.ProcessType.NONE)
    {
        switch (processType) {
            case GameEnum.ProcessType.SWAP:
                return ProcessSwap (grids [0], grids [1]);
            case GameEnum.ProcessType.CASCADE:
                return ProcessCascade (grids);
            default:
                return	false;
        }
    }

    #endregion

    private bool ProcessSwap (Grid grid1, Grid grid2)
    {
        Debug.Log("Swaped");
        // while swapping, recalculation and others cause error and flickering effect. So 
        // They are temporally interacted.
        GameMessageManager.Instance.SendMessageToPopup("swap", grid1.PositionX + "\t" + grid1.PositionY + "\t" + grid2.PositionX + "\t" + grid2.PositionY);
        // Holds isSwapping for 0.29 seconds; during that time InputControlMatch3 ignores further
        // swap attempts.
        mapController.isSwapping = true;
        LeanTween.delayedCall(0.29f, () => {
            mapController.isSwapping = false;
        });
        // These flags are set before the outcome is known, so they apply even when the swap
        // matches nothing.
        GameplayController.instance.executeFlag = true;
        GameplayController.instance.cascadeFlag = false;

        Tile tile1 = grid1.GetTile();
        Tile tile2 = grid2.GetTile();
        bool matchedSomething = false;

        // Both grids must hold tiles here, since tile1 and tile2 are used without a null check.
        // The combine test runs before the magic test, so a pair passing both goes to
        // ActiveSpecialSwap.
        if (tile1.isSpecialActivable && tile2.isSpecialActivable) {
            ActiveSpecialSwap(grid1, grid2);
            return true;
        }
        // The magic gem is always passed first; the other tile supplies the colour.
        if (tile1.tileData.tileType == TileData.TileType.MAGIC_GEM || tile2.tileData.tileType == TileData.TileType.MAGIC_GEM) {
            if (tile1.tileData.tileType == TileData.TileType.MAGIC_GEM) {
                ActiveMagicSwap(grid1, grid2);
            } else {
                ActiveMagicSwap(grid2, grid1);
            }
            return true;
        }

        // swapGem true lets a still-moving swapped tile be matched, and the direction of the
        // partner is passed on for the upgrade; the non-short-circuit |= makes sure both grids are
        // checked.
        matchedSomething |= ActiveMatchProcessAt(grid1, true, grid1.GetDirOfGrid(grid2));
        matchedSomething |= ActiveMatchProcessAt(grid2, true, grid2.GetDirOfGrid(grid1));
        return matchedSomething;
    }

    /// <summary>
    /// Every grid with matching enabled is checked, even after an earlier one matched.
    /// </summary>
    private bool ProcessCascade (List<Grid> needCheckGrids)
    {
        bool matchedAnything = false;
        for (int i = 0; i < needCheckGrids.Count; i++) {
            if (needCheckGrids [i].isGemMatchEnabled) {
                matchedAnything |= ActiveMatchProcessAt (needCheckGrids [i]);
            }
        }
        return matchedAnything;
    }

    private bool ActiveMatchProcessAt (Grid grid, bool swapGem = false, Grid.Direction swapDirection = Grid.Direction.UNKNOWN)
    {
        Tile tl = grid.GetTile ();
        // A moving tile is skipped unless it belongs to the swap; clearing or transforming tiles
        // never start a match.
        if (tl == null || (tl.isMoving && !swapGem) || tl.isOnClearingProcess || tl.isTransforming) {
            return false;
        }

        matchedList.Clear ();
        int dirCount;
        int lengthCount;
        Grid.Direction matchDirection;

        // FindMatchInfoAt collects only neighbours, so the starting grid is added next, and
        // lengthCount excludes it: 2 means a run of three.
        FindMatchInfoAt (grid, matchedList, out lengthCount, out dirCount, out matchDirection);

        matchedList.Add (grid);

        // Example: a row of four with the grid at one end gives lengthCount 3 and dirCount 1.
        if (lengthCount >= 2) {

            Grid finalClickedGrid = grid;
            additionalList.Clear ();
            // Cascades only: each matched neighbour is rescanned, and one seeing a longer run, or
            // more directions while lengthCount is at most 3, becomes the anchor and adds its
            // runs. Example: a horizontal three whose middle cell also starts a vertical three
            // gives that middle cell dirCount 2, so it becomes the anchor.
            if (!swapGem) {
                for (int i = 0; i < matchedList.Count; i++) {
                    if (matchedList [i] == grid) {
                        continue; // Calculated it already
                    }
                    // Check whether it's make a L-shaped match or not
                    int dirCount1;
                    int lengthCount1;
                    boundCheckTempList.Clear ();
                    Grid.Direction matchDirection1;
                    FindMatchInfoAt (matchedList [i], boundCheckTempList, out lengthCount1, out dirCount1, out matchDirection1);

                    // The counts are raised even when the anchor stays put because the neighbour's
                    // tile is special-activable.
                    if (lengthCount1 > lengthCount) {
                        lengthCount = lengthCount1;
                        matchDirection = matchDirection1;
                        if (!matchedList [i].GetTile ().isSpecialActivable) { // Prevent Special Gem Set bug

                            finalClickedGrid = matchedList [i];

                            additionalList.Clear ();
                            additionalList.AddRange (boundCheckTempList);
                        }
                    }
                    if (dirCount1 > dirCount && lengthCount <= 3) {
                        dirCount = dirCount1;
                        matchDirection = matchDirection1;
                        if (!matchedList [i].GetTile ().isSpecialActivable) { // Prevent Special Gem Set bug
                            finalClickedGrid = matchedList [i];
                            additionalList.Clear ();
                            additionalList.AddRange (boundCheckTempList);
                        }
                    }
                }
            }

            matchedList.AddRange (additionalList);

            if (finalClickedGrid != null) {
                Tile finalTile = finalClickedGrid.GetTile ();
                // Returns whether the anchor tile becomes a special tile, based on the best run
                // length, direction count, swap direction and match direction.
                bool createSpecialTile = mapController.UpgradeTile(finalTile, lengthCount, dirCount, swapDirection, matchDirection);

                for (int i = 0; i < matchedList.Count; i++) {
                    if (matchedList [i] == finalClickedGrid) { 
                    // final clicked tile. Activate and Set specials according to params
                        if (!createSpecialTile) {
                            mapController.ExecuteTile (matchedList [i].GetTile (), matchedList [i], false, true);
                        } else {
                            matchedList[i].OnTileCleared();
                            matchedList[i].AffectNearbyGrid();
                        }
                    } else {
                        // Other matched tiles take the anchor's value, read after the upgrade,
                        // before being executed.
                        matchedList [i].GetTile ().SetValue (finalTile.GetValue ());
                        mapController.ExecuteTile (matchedList [i].GetTile (), matchedList [i], false, true);
                    }
                }
            }
            return true;
        }
        return false;
    }

    // Special combines
    void ActiveSpecialSwap (Grid grid1, Grid grid2)
    {
        Tile tile1 = grid1.GetTile ();
        Tile tile2 = grid2.GetTile ();

        mapController.ActiveSpecialCombineEffect (tile1,tile2);
    }

    void ActiveMagicSwap (Grid magicGrid, Grid normalGrid)
    {
        Tile tilem = magicGrid.GetTile ();
        Tile tilen = normalGrid.GetTile ();
        mapController.ActiveMagicEffect (tilem,tilen.tileData.tileColor);
    }

    /// <summary>
    /// For each direction in DIRECTIONS_MATCHABLE, walks outward both ways from the grid,
    /// collecting contiguous tiles of the same colour. Each walk stops at a missing, non-container
    /// or match-disabled grid, an empty, moving or clearing tile, or another colour. A direction
    /// counts if at least two neighbours are found. lengthCount is the longest such run, dirCount
    /// the number of counted directions and matchDirection the last counted one. Example: two
    /// same-coloured cells left and two right give a count of 4. A null list is allowed and gets
    /// only the counts.
    /// </summary>
    void FindMatchInfoAt (Grid grid, List<Grid> matchedList, out int lengthCount, out int dirCount, out Grid.Direction matchDirection)
    {
        Tile tl = grid.GetTile ();
        int dircount = 0;
        int lengthcount = 0;
        Grid.Direction mdir = Grid.Direction.UNKNOWN;
        for (int i = 0; i < GameConsts.DIRECTIONS_MATCHABLE.Count; i++) {
            Grid.Direction dir = GameConsts.DIRECTIONS_MATCHABLE [i];
            Grid.Direction odir = Grid.GetOpposedDir (dir);
            findMatchTempList.Clear ();
            int _count = 0;
            Grid gr1 = grid.GetGridInDir (dir);
            while (gr1 != null && gr1.isGemContainer && gr1.isGemMatchEnabled) {
                Tile t = gr1.GetTile ();
                if (t == null) {
                    break;
                }
                if (t.isMoving || t.isOnClearingProcess) {
                    break;
                }
                if (Tile.checkSameColor (tl, t)) {
                    findMatchTempList.Add (gr1);
                    _count++;
                } else {
                    break;
                }
                gr1 = gr1.GetGridInDir (dir);
            }
            gr1 = grid.GetGridInDir (odir);
            while (gr1 != null && gr1.isGemContainer && gr1.isGemMatchEnabled) {
                Tile t = gr1.GetTile ();
                if (t == null)
                    break;

                if (t.isMoving || t.isOnClearingProcess)
                    break;
                
                if (Tile.checkSameColor (tl, t)) {
                    findMatchTempList.Add (gr1);
                    _count++;
                } else {
                    break;
                }
                gr1 = gr1.GetGridInDir (odir);
            }

            if (_count >= 2) {
                dircount++;
                if (_count > lengthcount) {
                    lengthcount = _count;
                }
                // The parameter hides the field of the same name; callers pass either the field or
                // boundCheckTempList.
                if (matchedList != null) {
                    matchedList.AddRange (findMatchTempList);
                }
                mdir = dir;
            }
        }
        lengthCount = lengthcount;
        dirCount = dircount;
        matchDirection = mdir;
    }
}
