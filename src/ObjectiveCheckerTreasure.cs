/*
 * Runs the treasure objective. objectiveArgs holds the required count per treasure colour in its
 * first TREASURE_TYPES entries, followed by one flag per bottom-edge column marking that column as
 * a collector. The constructor sets up the counters and then the collector grids. ProcessChecker
 * runs after each move. It collects treasures resting on collector grids, counts the treasures
 * still on the board or queued to spawn, and queues more from the remaining inventory. Finally it
 * records whether every colour has reached its requirement.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectiveCheckerTreasure : IObjectiveChecker {
    public MapController mapController;
    public Objective objective;
    public List<Grid> CollectorGrids;

    /// <summary>
    /// All three arrays are indexed by treasure colour minus one.
    /// </summary>
    public int[] TreasureRequired;
    public int[] TreasureInventory;
    public int[] TreasureCollected;
    

    private bool isCompleted;

    public ObjectiveCheckerTreasure(MapController mc, Objective obj) {
        mapController = mc;
        objective = obj;
        isCompleted = false;
        SetTreasureInventory();
        SetCollectorGrids();
    }

    public bool IsCompleted() {
        return isCompleted;
    }

    public bool ProcessChecker(bool fakeSwap=false) {
        // Once completed, the checker does nothing further and reports no collection.
        if(isCompleted) {
            return false;
        }
        // fakeSwap calls return before any collection or spawning.
        if(fakeSwap) {
            return false;
        }
        bool collectedAny = false;
        for(int idx=0; idx<CollectorGrids.Count; idx++) {
            Grid grid = CollectorGrids[idx];
            Tile tile = grid.GetTile();
            if(tile==null) continue;
            if(tile.tileData.tileType==TileData.TileType.TREASURE) {
                // Colours are 1-based, so colour 1 maps to slot 0.
                int colorIdx = (int)tile.tileData.tileColor-1;
                TreasureCollected[colorIdx] ++;
                // Health is zeroed before ExecuteTile, and the tile is then dropped from the tile
                // manager's tracking lists.
                tile.tileData.tileHealth = 0;
                mapController.ExecuteTile(tile, grid, false, true);
                mapController.tileManager.OnTileCleared(tile);
                // Pauses play briefly and raises the drop flag so the board refills the
                // collector's gap.
                GameplayController.instance.SetExecutionDelay(0.3f);
                GameplayController.instance.dropFlag = true;
                collectedAny= true;
                AudioController.PlaySFX("sfx_prompt");
            }
        }
        int treasureCount = 0;
        for(int idx=0; idx<mapController.GridList.Count; idx++) {
            Grid grid = mapController.GridList[idx];
            Tile tile = grid.GetTile();
            if(tile==null) continue;
            if(tile.tileData.tileType==TileData.TileType.TREASURE) {
                treasureCount ++;
            }
        }
        // Queued treasures count too, so a treasure waiting to spawn stops another from being
        // queued.
        for(int idx=0; idx<mapController.tileManager.queuedGemList.Count; idx++) {
            TileData tileData = mapController.tileManager.queuedGemList[idx];
            if(tileData.tileType==TileData.TileType.TREASURE) {
                treasureCount ++;
            }
        }
        // With none left, one treasure is queued. With one left, another is queued with a
        // RATE_FORCE_SPAWN_TREASURE percent chance. Two or more queue nothing.
        if(treasureCount==0) {
            QueueSpawnTreasure();
        } else if(treasureCount==1) {
            if(Random.Range(0f,100f)<GameConsts.RATE_FORCE_SPAWN_TREASURE) {
                QueueSpawnTreasure();
            }
        }
        isCompleted = IsFinishedCollecting();
        return collectedAny;
    }

    private bool IsFinishedCollecting() {
        bool res = true;
        for(int i = 0; i<GameConsts.TREASURE_TYPES; i++) {
            if(TreasureCollected[i] < TreasureRequired[i]) {
                res = false;
                break;
            }
        }
        return res;
    }

    /// <summary>
    /// Queues at most one treasure per call: the lowest colour with inventory above zero. It
    /// returns false once the inventory is spent.
    /// </summary>
    private bool QueueSpawnTreasure() {
        for(int i = 0; i<GameConsts.TREASURE_TYPES; i++) {
            if(TreasureInventory[i] > 0) {
                TileData tileData = new TileData();
                tileData.tileType = TileData.TileType.TREASURE;
                tileData.tileColor = (TileData.TileColor)(i+1);
                tileData.tileHealth = 1;
                mapController.tileManager.AddQueuedTile(tileData);
                TreasureInventory[i]--;
                return true;
            }
        }
        return false;
    }

    private void SetTreasureInventory() {
        TreasureRequired = new int[GameConsts.TREASURE_TYPES];
        TreasureInventory = new int[GameConsts.TREASURE_TYPES];
        TreasureCollected = new int[GameConsts.TREASURE_TYPES];
        for (int idx = 0; idx < GameConsts.TREASURE_TYPES; idx++) {
            // Inventory starts equal to the requirement and is then reduced by treasures already
            // placed on the map.
            TreasureRequired[idx] = objective.objectiveArgs[idx];
            TreasureInventory[idx] = objective.objectiveArgs[idx];
            TreasureCollected[idx] = 0;
        }
        FindDefaultTreasure();
    }

    private void FindDefaultTreasure() {
        MapData mapData = mapController.mapData;
        for(int idx=0; idx<mapData.PredefinedGems.Count; idx++) {
            TileData tileData = mapData.PredefinedGems[idx];
            if(tileData.tileType==TileData.TileType.TREASURE) {
                int colorIdx = (int)tileData.tileColor-1;
                // If the map predefines more of a colour than required, this slot goes negative
                // and QueueSpawnTreasure treats it as empty.
                TreasureInventory[colorIdx] --;
            }
        }
    }

    private void SetCollectorGrids() {
        CollectorGrids = new List<Grid>();
        // The walk direction is the enum value at DIR_NUM-2, used as it stands.
        Grid.Direction startDirection = (Grid.Direction)(Grid.DIR_NUM-2);
        List<int> groupStartIDList = MapUtilities.GetGroupStartIDList(Grid.Direction.BOTTOM);
        for(int i=0; i<groupStartIDList.Count; i++) {
            // A zero flag at TREASURE_TYPES+i means column i has no collector.
            if(objective.objectiveArgs[GameConsts.TREASURE_TYPES+i]==0) continue;
            int id = groupStartIDList[i];
            // The group start is always the "NEXT" direction of TOP or BOTTOM.
            Grid grid = mapController.GridList[id];
            // Steps past NULL_GRID cells until a real grid is found or the map edge is reached. In
            // the second case the column gets no collector.
            while(grid.gridData.gridType==GridData.GridType.NULL_GRID) {
                grid = grid.GetGridInDir(startDirection);
                if(grid==null) break;
            }
            if(grid!=null) {
                CollectorGrids.Add(grid);
                // Each collector gets a shiny_border effect centred on its grid.
                GameObject effBorder = ObjectManager.Instance.GetBundleEffect("shiny_border");
                effBorder.transform.SetParent(grid.transform, false);
                effBorder.transform.localPosition = Vector3.zero;
            }
        }
    }

}
