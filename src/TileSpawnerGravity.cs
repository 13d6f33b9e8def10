/*
 * Fills and settles the board under gravity in a chosen direction. The constructor caches, per
 * direction, the group-start IDs (one per lane) and an ordered ID list of all grids from
 * MapUtilities. SpawnTiles and SpawnTilesNormal create tiles at the far end of each lane and
 * animate them dropping into empty containers. ShrinkTiles moves existing tiles into gaps, either
 * straight along the lane or diagonally into a neighbour. Every public fill or move returns the
 * longest animation time it started, so callers can wait that long before checking the board.
 * SpawnInitialTiles places predefined gems, fills the rest, and reshuffles until the board has no
 * match and at least one move.
 */
using UnityEngine;
using System.Collections.Generic;

public class TileSpawnerGravity : ITileSpawner {
    private MapController mapController;
    private TileManagerMatch3 tileManager;

    /// <summary>
    /// Grids given predefined gems by SpawnPreDefinedTile. They are kept out of the initial
    /// shuffle.
    /// </summary>
    private List<Grid> predefinedGrids;
    // Grids which is NO_INIT_GEM_SLOT
    private List<Grid> ignoredGrids;

    /// <summary>
    /// Indexed by (int)Grid.Direction, one list per DIR_NUM direction: the grids where each lane
    /// starts.
    /// </summary>
    private List<List<int>> groupStartIDListList;
    /// <summary>
    /// Per direction, all grid IDs in the order ShrinkTiles visits them.
    /// </summary>
    private List<List<int>> idListList;

    /// <summary>
    /// Scratch list reused for each lane. It is cleared at the start of every spawn call, so those
    /// calls must not overlap.
    /// </summary>
    private List<Grid> processingGroup;

    public TileSpawnerGravity(MapController mc) {
        mapController = mc;
        tileManager = mapController.tileManager;

        predefinedGrids = new List<Grid>();
        ignoredGrids = new List<Grid>();
        processingGroup = new List<Grid>();
        
        ConfigureIDLists();
    }

    private void ConfigureIDLists() {
        groupStartIDListList = new List<List<int>>();
        idListList = new List<List<int>>();

        for (int i = 0; i < Grid.DIR_NUM; i++) {
            groupStartIDListList.Add(MapUtilities.GetGroupStartIDList((Grid.Direction)i));
            idListList.Add(MapUtilities.GetIDList((Grid.Direction)i));
        }
        
    }

    /// <summary>
    /// Spawning may take entries from the spawn queue. The result is the slowest lane's time: lanes
    /// taking 0.4 and 0.7 return 0.7.
    /// </summary>
    public float SpawnTiles(Grid.Direction direction) {
        float timeOffset = 0f;
        List<int> groupStartIDList = groupStartIDListList[(int)direction];
        for (int i = 0; i < groupStartIDList.Count; i++) {
            // The group start is always the "NEXT" direction of TOP or BOTTOM.
            Grid grid = mapController.GridList[groupStartIDList[i]];
            if (grid == null) continue;
            // Ignore grids which have no-spawn option
            if (ignoredGrids.Contains(grid)) continue;
            float timePassed = SpawnTileAtGridPatch(grid, direction);
            timeOffset = timeOffset > timePassed? timeOffset : timePassed;
        }
        return timeOffset;
    }


    /// <summary>
    /// Same as SpawnTiles but with skipQueued set, so TileSpawn ignores the spawn queue and never
    /// picks a random special type.
    /// </summary>
    public float SpawnTilesNormal(Grid.Direction direction) {
        float timeOffset = 0f;
        List<int> groupStartIDList = groupStartIDListList[(int)direction];
        for (int i = 0; i < groupStartIDList.Count; i++) {
            // The group start is always the "NEXT" direction of TOP or BOTTOM.
            Grid grid = mapController.GridList[groupStartIDList[i]];
            if (grid == null) continue;
            // Ignore grids which have no-spawn option
            if (ignoredGrids.Contains(grid)) continue;
            float timePassed = SpawnTileAtGridPatch(grid, direction, true);
            timeOffset = timeOffset > timePassed? timeOffset : timePassed;
        }
        return timeOffset;
    }

    /// <summary>
    /// Spawns tiles along one lane and returns the longest drop time in it.
    /// </summary>
    private float SpawnTileAtGridPatch(Grid rootGrid, Grid.Direction direction, bool skipQueued=false) {
        float totalTime = 0;
        processingGroup.Clear();
        processingGroup.Add(rootGrid);
        Grid.Direction opposedDir = Grid.GetOpposedDir(direction);
        // Builds the lane from rootGrid in the opposed direction. It stops at the map edge or when
        // the walk loops back to the root.
        Grid curPatchGrid = rootGrid.GetGridInDir(opposedDir);
        while(curPatchGrid!=null && curPatchGrid!=rootGrid) {
            processingGroup.Add(curPatchGrid);
            curPatchGrid = curPatchGrid.GetGridInDir(opposedDir);
        }
        bool foundSpawn = false;
        int drop_src = 0;
        // The spawn point is the first empty container whose later grids in the lane are all empty
        // and none blocks movement or holds a gem. That gives new tiles a clear path from the
        // lane's far end.
        for (int idx = 0; idx < processingGroup.Count; idx++) {
            Grid tGrid = processingGroup[idx];
            if (tGrid.GetTile() != null) continue;
            if (!tGrid.isGemContainer) continue;
            // Find non_null grids below it
            bool isValidSpawn = true;
            // Any tile or blocking grid beyond idx rules idx out, and the search moves on to the
            // next index.
            for (int idx2 = idx+1; idx2 < processingGroup.Count; idx2++) {
                Grid btGrid = processingGroup[idx2];
                if (btGrid.GetTile() != null) {
                    isValidSpawn = false; break;
                }
                if (btGrid.isBlockGemMove || btGrid.isHoldGemInside) {
                    isValidSpawn = false; break;
                }
            }
            if (isValidSpawn) {
                foundSpawn = true;
                drop_src = idx;
                break;
            }
        }
        if(foundSpawn) {
            int spawnedCount=0;
            // Every container from the spawn point to the lane's end gets a new tile.
            // Non-container grids are skipped.
            for(int i=drop_src; i<processingGroup.Count; i++) {
                Grid childGrid = processingGroup[i];
                // Spawn things
                if (childGrid.isGemContainer) {
                    Tile tile = ObjectManager.Instance.GetTile();
                    tile.transform.SetParent(childGrid.transform, false);
                    // Consecutive containers keep the same height, because i and spawnedCount both
                    // rise by one. With Count 5 and drop_src 2, all three tiles start 3 grids out
                    // and fall together. A skipped non-container lowers the height of later tiles
                    // by one.
                    int layerHeight = (processingGroup.Count-i+spawnedCount);
                    Vector2 spawnPos = Grid.GetMapStepWithDirection(opposedDir) *(float)layerHeight* GameConsts.GRID_SIZE;
                    tile.transform.localPosition = new Vector3(spawnPos.x, spawnPos.y, GameConsts.TILE_LOCAL_Z);
                    childGrid.SetTile(tile);
                    tileManager.TileSpawn(tile, null, skipQueued);
                    float timePassed = 0f;
                    // CENTER is the initial fill: a fixed 0.3 delay and a grow effect. Other
                    // directions delay in proportion to the distance fallen and finish with a
                    // bounce.
                    if (direction == Grid.Direction.CENTER) {
                        timePassed = 0.3f;
                        timePassed += childGrid.MoveTileToCenter(timePassed, Tile.MoveFinishType.GROW);
                    } else {
                        timePassed = layerHeight * GameConsts.SPEED_DROP_TILE_EACH_STEP*Grid.GetDropTimeModifierWithDirection(direction);
                        timePassed += childGrid.MoveTileToCenter(timePassed, Tile.MoveFinishType.BOUNCE);
                    }
                    // Keeps the longest time among this lane's tiles.
                    totalTime = totalTime > timePassed? totalTime : timePassed;
                    spawnedCount++;
                }
            }
        }
        return totalTime;
    }

    /// <summary>
    /// Spawns a single tile into the last container of the lane, only if that container is empty.
    /// It returns whether a tile was created.
    /// </summary>
    private bool SpawnTileAtGrid(Grid rootGrid, Grid.Direction direction) {
        bool rv = false;
        processingGroup.Clear();
        processingGroup.Add(rootGrid);
        Grid.Direction opposedDir = Grid.GetOpposedDir(direction);
        Grid curPatchGrid = rootGrid.GetGridInDir(opposedDir);
        while(curPatchGrid!=null) {
            processingGroup.Add(curPatchGrid);
            curPatchGrid = curPatchGrid.GetGridInDir(opposedDir);
        }
        bool foundSpawn = false;
        int drop_src = 0;
        // Searches from the end of the lane back toward the root.
        for (int idx = processingGroup.Count-1; idx >= 0; idx--) {
            Grid tGrid = processingGroup[idx];
            if (!tGrid.isGemContainer) continue;
            foundSpawn = true;
            drop_src = idx;
            break;
        }
        // For CENTER with no container found, drop_src stays 0 and the root is tried.
        if(foundSpawn ||  direction == Grid.Direction.CENTER) {
            int spawnedCount=0;
            Grid childGrid = processingGroup[drop_src];
            if (childGrid.isGemContainer && childGrid.GetTile() == null) {
                // Spawn things
                Tile tile = ObjectManager.Instance.GetTile();
                tile.transform.SetParent(childGrid.transform, false);
                tileManager.TileSpawn(tile, null, false);
                // spawnedCount is always 0 here, so Count 4 with drop_src 3 gives a start 1 grid
                // out.
                int layerHeight = (processingGroup.Count-drop_src+spawnedCount);
                Vector2 spawnPos = Grid.GetMapStepWithDirection(opposedDir) *(float)layerHeight* GameConsts.GRID_SIZE;
                tile.transform.localPosition = new Vector3(spawnPos.x, spawnPos.y, GameConsts.TILE_LOCAL_Z);
                childGrid.SetTile(tile);
                // Fixed 0.19 delay with no finish effect. Unlike the patch spawn, no time is
                // reported.
                childGrid.MoveTileToCenter(0.19f, Tile.MoveFinishType.NO_ACTION);
                rv = true;
            }
        }
        return rv;
    }

    /// <summary>
    /// Moves existing tiles in the ID order for this direction and returns the longest move time.
    /// </summary>
    public float ShrinkTiles(Grid.Direction direction, bool diagonalDrop = false) {
        float timeOffset = 0f;
        List<int> idList = idListList[(int)direction];
        // Diagonal mode visits grids holding an idle, droppable tile that is not being cleared, in
        // a container that doesn't hold its gem. It tries to slide that tile sideways-down.
        if(diagonalDrop) {
            for (int i = 0; i < idList.Count; i++) {
                Grid grid = mapController.GridList[idList[i]];
                if (grid == null) continue;
                if (!grid.isGemContainer) continue;
                if (grid.isHoldGemInside) continue;
                // Tile might be already spawned
                if(grid.GetTile()==null || !grid.GetTile().isDroppable || grid.GetTile().isMoving
                    || grid.GetTile().isOnClearingProcess) {
                    continue;
                }
                float timePassed = ShrinkTileAtGridDiagonal(grid, direction);
                timeOffset = timeOffset > timePassed? timeOffset : timePassed;
            }
        } else {
            // Straight mode visits empty containers and pulls the nearest tile toward each one.
            for (int i = 0; i < idList.Count; i++) {
                Grid grid = mapController.GridList[idList[i]];
                if (grid == null) continue;
                // Tile might be already spawned
                if(grid.GetTile() != null) continue;
                if (!grid.isGemContainer) continue;
                float timePassed = ShrinkTileAtGrid(grid, direction);
                timeOffset = timeOffset > timePassed? timeOffset : timePassed;
            }
        }
        return timeOffset;
    }


    // bottom, left, top, right
    private float ShrinkTileAtGrid(Grid rootGrid, Grid.Direction direction) {
        // Direction CENTER, or the direction whose value is 0, moves nothing and returns 0.
        if (direction == Grid.Direction.CENTER || (int)direction == 0) return 0f;
        float timeOffset = 0f;
        Grid.Direction opposedDir = Grid.GetOpposedDir(direction);
        Grid curPatchGrid = rootGrid.GetGridInDir(opposedDir);
        Grid prevGrid = null;
        int step=1;
        // step counts the grids between the gap and the source tile. Example: the root is empty,
        // two empty grids follow, then a tile, giving step 3.
        while (curPatchGrid != null) {
            if (curPatchGrid == rootGrid) break;
            if (curPatchGrid.GetTile() == null) {
                if (curPatchGrid.isBlockGemMove || curPatchGrid.isHoldGemInside) break;
                curPatchGrid = curPatchGrid.GetGridInDir(opposedDir);
                step ++;
            } else {
                // The first tile met ends the search. It becomes the source only if it is
                // droppable, idle, not being cleared and its grid doesn't hold its gem.
                if(curPatchGrid.isHoldGemInside || !curPatchGrid.GetTile().isDroppable ||
                    curPatchGrid.GetTile().isMoving || curPatchGrid.GetTile().isOnClearingProcess)
                {
                    break;
                }
                if (curPatchGrid.GetTile().isDroppable) {
                    prevGrid = curPatchGrid;
                    break;
                } else {
                    curPatchGrid = curPatchGrid.GetGridInDir(opposedDir);
                    step ++;
                }
            }
        }
        // Moves the tile into the root gap, with a delay proportional to step. Step 3 gives 3 ×
        // SPEED_DROP_TILE_EACH_STEP × the direction's modifier.
        if (prevGrid != null && !curPatchGrid.GetTile().isMoving) {
            rootGrid.SetTile(prevGrid.GetTile());
            prevGrid.SetTile(null);
            int layerHeight = step;
            float timePassed = layerHeight * GameConsts.SPEED_DROP_TILE_EACH_STEP*Grid.GetDropTimeModifierWithDirection(direction);
            timePassed += rootGrid.MoveTileToCenter(timePassed, Tile.MoveFinishType.BOUNCE);
            timeOffset = timePassed;
        }
        return timeOffset;
    }

    /// <summary>
    /// Tries each diagonal drop direction in order. The first neighbour that qualifies takes the
    /// tile, and at most one move is made.
    /// </summary>
    private float ShrinkTileAtGridDiagonal(Grid rootGrid, Grid.Direction direction) {
        float timeOffset = 0f;
        // There always be two ways to drop. Top-left or Top-right.
        Grid.Direction opposedDir = Grid.GetOpposedDir(direction);
        List<Grid.Direction> droppableDirections = Grid.GetDroppableDiagonalDirections(direction);
        for(int i=0; i<droppableDirections.Count; i++) {
            Grid.Direction dropDir = droppableDirections[i];
            Grid powerGrid = rootGrid.GetGridInDir(dropDir);
            if(powerGrid == null) continue;
            // block any diagonal drop which the porwerGrid has gem to drop
            Grid pGridDropGrid = powerGrid.GetGridInDir(opposedDir);
            // If a tile could fall straight into the target, the diagonal move is skipped so the
            // straight drop is not pre-empted.
            if(pGridDropGrid!=null && pGridDropGrid.isGemContainer && !pGridDropGrid.isHoldGemInside && pGridDropGrid.GetTile()!=null && pGridDropGrid.GetTile().isDroppable) {
                continue;
            }
            // block any non-origin direction drop which is on tile moving situation
            Grid sPowerGrid = powerGrid.GetGridInDir(direction);
            // Skips the target while any tile further along its lane is still moving.
            if(sPowerGrid!=null) {
                if (sPowerGrid.isGemContainer) {
                    if (sPowerGrid.GetTile() != null && sPowerGrid.GetTile().isMoving) {
                        continue;
                    }else {
                        // block any sub-power tile moving situation
                        Grid sPowGrid = sPowerGrid.GetGridInDir(direction);
                        // The scan runs to the lane's end, or until it loops back to sPowerGrid.
                        bool subFlag = true;
                        while(sPowGrid != null && sPowGrid != sPowerGrid) {
                            if(sPowGrid.GetTile()!=null) {
                                if(sPowGrid.GetTile().isMoving) {
                                    subFlag = false;
                                    break;
                                }
                            }
                            sPowGrid = sPowGrid.GetGridInDir(direction);
                        }
                        if(!subFlag) continue;
                    }
                }
            }
            if(powerGrid.GetTile() != null) {
                continue;
            }
            // The target must be an empty container that doesn't block movement.
            if(powerGrid.isBlockGemMove || !powerGrid.isGemContainer) continue;
            // Found it
            powerGrid.SetTile(rootGrid.GetTile());
            rootGrid.SetTile(null);
            // A diagonal move is one step, at 0.9 of the normal per-step time.
            int layerHeight = 1;
            float timePassed = layerHeight * GameConsts.SPEED_DROP_TILE_EACH_STEP*0.9f;
            timePassed += powerGrid.MoveTileToCenter(timePassed, Tile.MoveFinishType.BOUNCE);
            // Only half the move time is reported, so the caller waits less than the full
            // animation.
            timeOffset = timePassed/2f;
            break;
        }
        return timeOffset;
    }

    /// <summary>
    /// Predefined gems go in first, so the random CENTER fill only covers the remaining empty
    /// containers.
    /// </summary>
    public void SpawnInitialTiles() {
        SpawnPreDefinedTile();
        SpawnTilesNormal(Grid.Direction.CENTER);
        // Only swappable, droppable, non-predefined tiles are shuffled, so predefined layouts stay
        // fixed.
        List<Grid> swappableGrids = new List<Grid>();
        for (int idx = 0; idx < mapController.GridList.Count; idx++) {
            Grid grid = mapController.GridList[idx];
            if (predefinedGrids.Contains(grid)) continue;
            Tile tile = grid.GetTile();
            if (tile == null) continue;
            if(tile.isSwappable && tile.isDroppable) {
                tile.transform.localScale = new Vector3(1f,1f,1f);
                swappableGrids.Add(grid);
            }
        }
        // The board is reshuffled while it has a ready-made match or no available move. After more
        // than 10 shuffles, the map is reset and the whole setup starts again.
        int trialOffset = 0;
        while (CheckInitialMatch()) {
            RandomSwapTiles(swappableGrids);
            trialOffset ++;
            if(trialOffset>10) {
                // Too many attempts, reset the map and start over
                mapController.ResetMapState(false,true);
                SpawnInitialTiles();
                return;
            }
        }
        // Once the board is accepted, each shuffled tile animates in with a 0.3 delay and a grow
        // effect.
        for (int idx = 0; idx < swappableGrids.Count; idx++) {
            Grid grid = swappableGrids[idx];
            if (predefinedGrids.Contains(grid)) continue;
            Tile tile = grid.GetTile();
            if (tile == null) continue;
            grid.MoveTileToCenter(0.3f, Tile.MoveFinishType.GROW);
        }
        // Clearing ignoredGrids lets later refills spawn into grids that were left empty at start.
        ignoredGrids.Clear();
    }

    private void SpawnPreDefinedTile() {
        predefinedGrids.Clear();
        for (int idx = 0; idx < mapController.mapData.PredefinedGems.Count; idx++) {
            // PredefinedGems is indexed in parallel with GridList: entry idx belongs to grid idx.
            Grid grid = mapController.GridList[idx];
            TileData tileData = mapController.mapData.PredefinedGems[idx];
            if(grid.isGemContainer) {
                // NOT_REAL entries leave the grid for the random fill. NO_INIT_GEM_SLOT entries
                // put the grid in ignoredGrids, so it stays empty until SpawnInitialTiles ends.
                if(tileData.tileType!=TileData.TileType.NOT_REAL) {
                    if(tileData.tileType!=TileData.TileType.NO_INIT_GEM_SLOT) {
                        Tile newTile = ObjectManager.Instance.GetTile();
                        newTile.transform.SetParent(grid.transform, false);
                        newTile.transform.localPosition = new Vector3(0f,0f,GameConsts.TILE_LOCAL_Z);
                        newTile.transform.localScale = new Vector3(1f,1f,1f);
                        tileManager.TileSpawn(newTile, tileData);
                        grid.SetTile(newTile);
                        grid.MoveTileToCenter(0.3f, Tile.MoveFinishType.GROW);
                        predefinedGrids.Add(grid);
                        // Each predefined ice bomb adds another copy, so several of them raise its
                        // share in TileManagerMatch3's random special spawns.
                        if(newTile.tileData.tileType==TileData.TileType.ICE_BOMB_GEM) {
                            tileManager.randomTileType.Add(TileData.TileType.ICE_BOMB_GEM);
                        }
                        // Outside world 2 level 11, predefined special gems get a random colour
                        // and their display is refreshed.
                        if(GameManager.Instance.World!=2 || GameManager.Instance.Level!=11) {
                            if(newTile.tileData.tileType==TileData.TileType.ICE_BOMB_GEM || 
                                newTile.tileData.tileType==TileData.TileType.BOMB_GEM ||
                                newTile.tileData.tileType==TileData.TileType.LIGHTNING_GEM_VERTICAL ||
                                newTile.tileData.tileType==TileData.TileType.LIGHTNING_GEM_HORIZONTAL ||
                                newTile.tileData.tileType==TileData.TileType.TIME_GEM)
                            {
                                newTile.tileData.tileColor = tileManager.GetRandomTileColor();
                                newTile.UpdateTileDisplay();
                            }
                        }
                    }
                    else {
                        ignoredGrids.Add(grid);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns true when the board must be reshuffled: some grid already forms a hit, or no move is
    /// available.
    /// </summary>
    private bool CheckInitialMatch() {
        for (int idx = 0; idx < mapController.GridList.Count; idx++) {
            Grid grid = mapController.GridList[idx];
            if (mapController.mapConditionChecker.CheckHitInGrid(grid)) {
                return true;
            }
        }
        bool hasAvailableMove = mapController.mapConditionChecker.CheckAvailableMove();
        return (!hasAvailableMove);
    }

    /// <summary>
    /// Makes as many random pair swaps as there are grids. A pair may pick the same grid twice,
    /// which leaves it unchanged. Only tile ownership moves; positions are animated later by
    /// MoveTileToCenter.
    /// </summary>
    public void RandomSwapTiles(List<Grid> swappableGrids) {
        for (int idx = 0; idx < swappableGrids.Count; idx++) {
            Grid grida = swappableGrids[Random.Range(0, swappableGrids.Count)];
            Grid gridb = swappableGrids[Random.Range(0, swappableGrids.Count)];
            Tile tilea = grida.GetTile();
            Tile tileb = gridb.GetTile();
            grida.SetTile(tileb);
            gridb.SetTile(tilea);
        }
    }

}
