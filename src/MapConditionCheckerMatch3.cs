/*
 * Answers the board questions of a match-3 map held by a MapController: whether any move is still
 * possible, whether a grid already sits in a line of three, whether two grids may be swapped, and
 * whether a swap would produce a colour match or a special-gem effect. CheckAvailableMove scans
 * every grid twice, first for ordinary colour moves and then for special or magic gem pairs, and
 * stops at the first hit after passing that pair to SetHelpGrid. CheckSwapExecutable relies on
 * TestColorMatch, which picks a normal or a wildcard line search by the moved tile's colour. The
 * checkingGroup list is shared scratch space across calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapConditionCheckerMatch3 : IMapConditionChecker
{
    /// <summary>
    /// Source of the grid list, and the receiver of the hint pair found by the move scan.
    /// </summary>
    private MapController mapController;

    /// <summary>
    /// Holds the up to three line cells under test in CheckNormalGemMoveInGrid and is cleared for
    /// each direction, so nothing in it matters between calls; the 128 only presizes it.
    /// </summary>
    private List<Grid> checkingGroup;

    public MapConditionCheckerMatch3(MapController mc)
    {
        mapController = mc;

        checkingGroup = new List<Grid>(128);
    }

    /// <summary>
    /// Returns true as soon as one grid offers a move, recording that pair with SetHelpGrid as a
    /// side effect; false means neither pass found anything. Colour moves are tried on all grids
    /// before any special-gem pair, so a plain match becomes the hint whenever one exists.
    /// </summary>
    public bool CheckAvailableMove()
    {
        // check for basic color matched move
        for (int i = 0; i < mapController.GridList.Count; i++)
        {
            Grid nowG = mapController.GridList[i];
            if (CheckNormalGemMoveInGrid(nowG))
            {
                return true;
            }
        }

        for (int i = 0; i < mapController.GridList.Count; i++)
        {
            Grid nowG = mapController.GridList[i];
            if (CheckMagicGemMoveInGrid(nowG))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Finds a swap that needs no colour line: two special activable tiles side by side, or a
    /// MAGIC_GEM on this grid next to any coloured tile. The magic gem case is tested only from the
    /// gem's own grid, which the full scan in CheckAvailableMove reaches anyway. Tiles already
    /// being cleared are ignored on both sides.
    /// </summary>
    private bool CheckMagicGemMoveInGrid(Grid grid)
    {
        Tile nowTile = grid.GetTile();
        if (nowTile == null)
        {
            return false;
        }

        if (nowTile.isOnClearingProcess)
        {
            return false;
        }

        if (grid.isInsideGemSwappable)
        {
            for (int q = 0; q < GameConsts.DIRECTIONS_SWAPPABLE.Count; q++)
            {
                var dir = GameConsts.DIRECTIONS_SWAPPABLE[q];
                Grid targetGrid = grid.GetGridInDir(dir);
                if (targetGrid == null)
                {
                    continue;
                }

                var targetTile = targetGrid.GetTile();
                if (targetTile == null)
                {
                    continue;
                }
                else if (targetTile.isOnClearingProcess)
                {
                    continue;
                }

                if (targetGrid.isInsideGemSwappable && targetTile.isSwappable)
                {
                    bool bothSpecial = nowTile.isSpecialActivable && targetTile.isSpecialActivable;
                    bool magicWithColored = nowTile.tileData.tileType == TileData.TileType.MAGIC_GEM && targetTile.isColored;

                    if (bothSpecial || magicWithColored)
                    {
                        mapController.SetHelpGrid(grid, targetGrid);
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Looks along each matchable direction at this grid and the next two, which must all be
    /// match-enabled gem containers with swappable tiles. When two of the three share a colour, the
    /// remaining cell is the gap; if a swappable neighbour of the gap outside the line carries that
    /// colour or a wildcard, swapping the two completes a line of three. Example: red, blue, red
    /// along a row makes the middle cell the gap, and a red tile above it yields
    /// SetHelpGrid(middle, that tile).
    /// </summary>
    private bool CheckNormalGemMoveInGrid(Grid grid)
    {
        if (!(grid.isGemMatchEnabled && grid.isGemContainer))
        {
            return false;
        }

        Tile nowTile = grid.GetTile();
        if (nowTile == null)
        {
            return false;
        }

        if (nowTile != null && !nowTile.isSwappable)
        {
            return false;
        }

        for (int q = 0; q < GameConsts.DIRECTIONS_MATCHABLE.Count; q++)
        {
            var dir = GameConsts.DIRECTIONS_MATCHABLE[q];
            // Reset here, before any continue, so each direction starts with only the origin grid
            // and never keeps cells from a direction that was abandoned.
            checkingGroup.Clear();
            checkingGroup.Add(grid);

            Grid targetGrid = grid.GetGridInDir(dir);
            if (targetGrid == null)
            {
                continue;
            }

            if (!(targetGrid.isGemMatchEnabled && targetGrid.isGemContainer))
            {
                continue;
            }

            Tile targetTile = targetGrid.GetTile();
            if (targetTile == null)
            {
                continue;
            }

            if (targetTile != null && !targetTile.isSwappable)
            {
                continue;
            }

            checkingGroup.Add(targetGrid);

            Grid target2ndGrid = targetGrid.GetGridInDir(dir);
            if (target2ndGrid == null)
            {
                continue;
            }

            if (!(target2ndGrid.isGemMatchEnabled && target2ndGrid.isGemContainer))
            {
                continue;
            }

            Tile target2ndTile = target2ndGrid.GetTile();
            if (target2ndTile == null)
            {
                continue;
            }

            if (target2ndTile != null && !target2ndTile.isSwappable)
            {
                continue;
            }

            checkingGroup.Add(target2ndGrid);

            // h-bond found with target grid fill
            Grid targetGridVal = null;
            TileData.TileColor targetColor = TileData.TileColor.NONE;
            // The three cases name the gap: first two alike leaves the far cell, last two alike
            // leaves this grid, outer two alike leaves the middle one. When the reference tile is
            // a wildcard, the colour to look for comes from its partner.
            if (nowTile != null && targetTile != null && (Tile.checkSameColor(nowTile, targetTile)))
            {
                targetGridVal = target2ndGrid;
                targetColor = nowTile.tileData.tileColor == TileData.TileColor.WILDCARD ?
                    targetTile.tileData.tileColor : nowTile.tileData.tileColor;
            }
            else if (targetTile != null && target2ndTile != null && Tile.checkSameColor(targetTile, target2ndTile))
            {
                targetGridVal = grid;
                targetColor = targetTile.tileData.tileColor == TileData.TileColor.WILDCARD ?
                    target2ndTile.tileData.tileColor : targetTile.tileData.tileColor;
            }
            else if (nowTile != null && target2ndTile != null && Tile.checkSameColor(nowTile, target2ndTile))
            {
                targetGridVal = targetGrid;
                targetColor = nowTile.tileData.tileColor == TileData.TileColor.WILDCARD ?
                    target2ndTile.tileData.tileColor : nowTile.tileData.tileColor;
            }

            // The colour test also rejects NONE, so a pair that resolves to no colour gives no
            // hint.
            if (targetGridVal != null && targetColor != TileData.TileColor.NONE)
            {
                // Only a gap that may itself take part in swaps can be filled by swapping.
                if (targetGridVal.isInsideGemSwappable)
                {
                    // check neighbour for grid completion

                    for (int q2 = 0; q2 < GameConsts.DIRECTIONS_SWAPPABLE.Count; q2++)
                    {
                        var dir2 = GameConsts.DIRECTIONS_SWAPPABLE[q2];
                        var targetNeighbour = targetGridVal.GetGridInDir(dir2);
                        if (targetNeighbour == null)
                        {
                            continue;
                        }
                        // The line's own cells are skipped; swapping the gap with one of them
                        // would break the pair it is meant to complete.
                        if (checkingGroup.Contains(targetNeighbour))
                        {
                            continue;
                        }

                        if (!targetNeighbour.isGemMatchEnabled)
                        {
                            continue;
                        }
                        if (!targetNeighbour.isInsideGemSwappable)
                        {
                            continue;
                        }
                        var tile = targetNeighbour.GetTile();
                        if (tile == null)
                        {
                            continue;
                        }

                        if (tile.isColored && tile.isSwappable)
                        {
                            // A wildcard neighbour is accepted for any needed colour.
                            if (tile.tileData.tileColor == targetColor || tile.tileData.tileColor == TileData.TileColor.WILDCARD)
                            {
                                mapController.SetHelpGrid(targetGridVal, targetNeighbour);
                                return true;
                            }
                        }
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// True when this grid and the next two in some matchable direction form a line that
    /// Tile.checkSameColor accepts; the two following cells must be match-enabled gem containers
    /// holding tiles. Only lines that start at this grid are tested.
    /// </summary>
    public bool CheckHitInGrid(Grid grid)
    {
        if (!(grid.isGemMatchEnabled && grid.isGemContainer))
        {
            return false;
        }

        Tile tile1 = grid.GetTile();
        for (int q = 0; q < GameConsts.DIRECTIONS_MATCHABLE.Count; q++)
        {
            var dir = GameConsts.DIRECTIONS_MATCHABLE[q];

            Grid g2 = grid.GetGridInDir(dir);
            if (g2 == null)
            {
                continue;
            }

            if (!(g2.isGemMatchEnabled && g2.isGemContainer))
            {
                continue;
            }

            Tile tile2 = g2.GetTile();
            if (tile2 == null)
            {
                continue;
            }

            Grid g3 = g2.GetGridInDir(dir);
            if (g3 == null)
            {
                continue;
            }

            if (!(g3.isGemMatchEnabled && g3.isGemContainer))
            {
                continue;
            }

            Tile tile3 = g3.GetTile();
            if (tile3 == null)
            {
                continue;
            }

            if (Tile.checkSameColor(tile1, tile2, tile3))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Allows a swap only between grids related by a DIRECTIONS_SWAPPABLE direction, both holding
    /// tiles that are swappable, not moving and not being cleared, on grids marked inside the
    /// swappable area. Any empty side, including both empty, returns false.
    /// </summary>
    public bool CheckSwappable(Grid grid1, Grid grid2)
    {
        var expectedDir = grid1.GetDirOfGrid(grid2);
        if (!GameConsts.DIRECTIONS_SWAPPABLE.Contains(expectedDir))
        {
            return false;
        }

        Tile t1 = grid1.GetTile();
        Tile t2 = grid2.GetTile();

        if (t1 == null && t2 == null)
        {
            return false;
        }

        if (t1 != null && t2 != null)
        {
            if (!t1.isSwappable || !t2.isSwappable)
            {
                return false;
            }

            if (t1.isMoving || t2.isMoving || t1.isOnClearingProcess || t2.isOnClearingProcess)
            {
                return false;
            }

            if (grid1.isInsideGemSwappable && grid2.isInsideGemSwappable)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Decides whether a permitted swap actually does something. Each tile is tested as if it
    /// already sat in the other grid; the direction passed back toward its old grid keeps the line
    /// search from counting that cell, which after the swap holds the other tile. Without a colour
    /// match, two special activable tiles or a magic gem with a coloured partner still execute.
    /// </summary>
    public bool CheckSwapExecutable(Grid grid1, Grid grid2)
    {
        Tile t1 = grid1.GetTile();
        Tile t2 = grid2.GetTile();

        if (t1 == null && t2 == null)
        {
            return false;
        }

        if (TestColorMatch(grid1.GetTile(), grid2, grid2.GetDirOfGrid(grid1))
            || TestColorMatch(grid2.GetTile(), grid1, grid1.GetDirOfGrid(grid2)))
        {
            return true;
        }

        // With one cell empty only a colour match makes the swap execute.
        if (t1 == null || t2 == null)
        {
            return false;
        }

        // test special gem swap
        if (t1.isSpecialActivable && t2.isSpecialActivable)
        {
            return true;
        }

        // Either tile may be the magic gem; the other one must be coloured.
        if (t1.tileData.tileType == TileData.TileType.MAGIC_GEM
            || t2.tileData.tileType == TileData.TileType.MAGIC_GEM)
        {
            // one of them magic gem
            Tile magicGem;
            Tile otherGem;
            if (t1.tileData.tileType == TileData.TileType.MAGIC_GEM)
            {
                magicGem = t1;
                otherGem = t2;
            }
            else
            {
                magicGem = t2;
                otherGem = t1;
            }

            if (otherGem.isColored)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Empty or uncoloured tiles never match; wildcards use a separate search because they can join
    /// a pair of any colour.
    /// </summary>
    public bool TestColorMatch(Tile testTile, Grid targetGrid, Grid.Direction comeDir)
    {
        if (testTile == null) return false;

        if (!testTile.isColored)
        {
            return false;
        }

        if (testTile.tileData.tileColor == TileData.TileColor.WILDCARD)
        {
            return TestColorMatchWildCard(testTile, targetGrid, comeDir);
        }

        return TestColorMatchNormalTile(testTile, targetGrid, comeDir);
    }

    /// <summary>
    /// For each matchable axis, counts consecutive tiles of the test tile's colour on both sides of
    /// targetGrid, leaving out the side given by comeDir. A side ends at the first grid that is not
    /// match-enabled, is empty, is uncoloured or differs in colour. The test passes when some axis
    /// reaches two, which with the moved tile makes three. Example: one red to the left and two
    /// reds to the right give 3 on that axis.
    /// </summary>
    private bool TestColorMatchNormalTile(Tile testTile, Grid targetGrid, Grid.Direction comeDir)
    {
        bool isTestPassed = false;

        int maxResultCount = 0;
        int above3Count = 0;
        for (int q = 0; q < GameConsts.DIRECTIONS_MATCHABLE.Count; q++)
        {
            int resultCount = 0;
            var dir = GameConsts.DIRECTIONS_MATCHABLE[q];
            if (dir != comeDir)
            {
                var g = targetGrid.GetGridInDir(dir);
                while (g != null)
                {
                    if (!g.isGemMatchEnabled)
                    {
                        break;
                    }

                    var t = g.GetTile();
                    if (t == null)
                    {
                        break;
                    }

                    if (!t.isColored)
                    {
                        break;
                    }

                    if (Tile.checkSameColor(testTile, t))
                    {
                        resultCount++;
                    }
                    else
                    {
                        break;
                    }

                    g = g.GetGridInDir(dir);
                }
            }

            // The reverse direction is taken as DIR_NUM minus the direction's value, so this
            // relies on how Grid.Direction is numbered.
            var oppesiteDir = (Grid.Direction)(Grid.DIR_NUM - (int)dir);
            if (oppesiteDir != comeDir)
            {
                var g = targetGrid.GetGridInDir(oppesiteDir);
                while (g != null)
                {
                    if (!g.isGemMatchEnabled)
                    {
                        break;
                    }
                    var t = g.GetTile();
                    if (t == null)
                    {
                        break;
                    }

                    if (!t.isColored)
                    {
                        break;
                    }

                    if (Tile.checkSameColor(testTile, t))
                    {
                        resultCount++;
                    }
                    else
                    {
                        break;
                    }

                    g = g.GetGridInDir(oppesiteDir);
                }
            }

            if (resultCount > maxResultCount)
            {
                maxResultCount = resultCount;
            }

            if (resultCount > 2)
            {
                above3Count++;
            }
        }

        // Only the best axis decides the result.
        if (maxResultCount >= 2)
        {
            isTestPassed = true;
        }

        return isTestPassed;
    }

    /// <summary>
    /// On each side of targetGrid except comeDir, asks whether the next two cells hold tiles that
    /// Tile.checkSameColor treats as alike; the first such side returns true, and false follows
    /// when no side qualifies.
    /// </summary>
    private bool TestColorMatchWildCard(Tile testTile, Grid targetGrid, Grid.Direction comeDir)
    {
        int maxResultCount = 0;
        int above3Count = 0;
        for (int q = 0; q < GameConsts.DIRECTIONS_MATCHABLE.Count; q++)
        {
            int resultCount = 0;
            var dir = GameConsts.DIRECTIONS_MATCHABLE[q];

            if (dir != comeDir)
            {
                var g1 = targetGrid.GetGridInDir(dir);
                var g2 = g1 != null ? g1.GetGridInDir(dir) : null;

                if (g1 != null && g2 != null)
                {
                    var t1 = g1.GetTile();
                    var t2 = g2.GetTile();

                    if (t1 != null && t2 != null && Tile.checkSameColor(t1, t2))
                    {
                        return true;
                    }
                }
            }

            var otherDir = (Grid.Direction)(Grid.DIR_NUM - (int)dir);
            if (otherDir != comeDir)
            {
                var g1 = targetGrid.GetGridInDir(otherDir);
                var g2 = g1 != null ? g1.GetGridInDir(otherDir) : null;

                if (g1 != null && g2 != null)
                {
                    var t1 = g1.GetTile();
                    var t2 = g2.GetTile();

                    if (t1 != null && t2 != null && Tile.checkSameColor(t1, t2))
                    {
                        return true;
                    }
                }
            }

            if (resultCount > maxResultCount)
            {
                maxResultCount = resultCount;
            }

            if (resultCount > 2)
            {
                above3Count++;
            }
        }

        return false;
    }
}
