/*
 * Keeps tile bookkeeping for the match-3 board. TileSpawn picks a new tile's type, colour and
 * health: explicit data comes first, then the front of the spawn queue, then a random gem. It then
 * registers the tile in the objective or special-effect list. OnTileCleared undoes that
 * registration and also drops the tile from cascadingTiles. The waiting-for-process and
 * waiting-for-kill lists are kept apart, and a kill request takes priority.
 */
using UnityEngine;
using System.Collections.Generic;

public class TileManagerMatch3 {

    public int MaxGemColor;

    /// <summary>
    /// Spawn queue consumed front first by TileSpawn. Entries are added by AddQueuedTile, for
    /// example treasures from the treasure objective.
    /// </summary>
    public List<TileData> queuedGemList;
    // Gems which are waiting for process by GameplayController
    public List<Tile> waitingForProcessGems;
    // Gems which are waiting for kill because of having no connection to target tile
    public List<Tile> waitingForKillGems;
    public List<Tile> cascadingTiles;

    public List<Tile> specialEffectGems;
    public List<Tile> objectiveGems;

    /// <summary>
    /// Types eligible for rare random spawns, filled from predefined gems such as ice bombs.
    /// </summary>
    public List<TileData.TileType> randomTileType;

    public TileManagerMatch3() {
        // Six colours by default, changed through SetMaxGemColor.
        MaxGemColor = 6;
        queuedGemList = new List<TileData>();
        waitingForProcessGems = new List<Tile>();
        waitingForKillGems = new List<Tile>();
        specialEffectGems = new List<Tile>();
        objectiveGems = new List<Tile>();
        cascadingTiles = new List<Tile>();
        randomTileType = new List<TileData.TileType>();
    }

    public void TileSpawn(Tile tile, TileData data=null, bool skipQueued=false) {
        TileData targetProperty;
        if (data != null) {
            targetProperty = data;
        } else if (queuedGemList.Count > 0 && !skipQueued) {
            // Queued
            targetProperty = queuedGemList[0];
            // A RANDOM colour is resolved on the queued entry itself, so it keeps that colour if
            // it stays queued.
            if(targetProperty.tileColor == TileData.TileColor.RANDOM) {
                targetProperty.tileColor = GetRandomTileColor();
            }
            if(targetProperty.tileType==TileData.TileType.TREASURE) {
                // A queued treasure is used only when this tile's column matches a collector
                // column. Otherwise a plain gem spawns and the treasure stays at the front, so
                // later queued entries wait behind it.
                if(GameplayController.instance.objectiveManager.objectiveList[0] is ObjectiveCheckerTreasure) {
                    ObjectiveCheckerTreasure OCT = (ObjectiveCheckerTreasure)GameplayController.instance.objectiveManager.objectiveList[0];
                    bool isFound = false;
                    foreach(Grid TreasureCollectorGrid in OCT.CollectorGrids) {
                        if(TreasureCollectorGrid.PositionX == tile.grid.PositionX) {
                            isFound = true;
                            queuedGemList.RemoveAt(0);
                            break;
                        }
                    }
                    if(!isFound) {
                        targetProperty = new TileData();
                        targetProperty.tileColor = GetRandomTileColor();
                        targetProperty.tileType  = TileData.TileType.NORMAL_GEM;
                        targetProperty.tileHealth = 1;
                    }
                }
            } else {
                queuedGemList.RemoveAt(0);
            }
        } else {
            // random
            targetProperty = new TileData();
            targetProperty.tileColor = GetRandomTileColor();
            // A 1% chance of a random special type, applied only when randomTileType is non-empty
            // and the queue is not skipped.
            if(randomTileType.Count>0 && Random.Range(0f,100f)<1f && !skipQueued) {
                targetProperty.tileType = randomTileType[Random.Range(0,randomTileType.Count)];
            } else {
                targetProperty.tileType = TileData.TileType.NORMAL_GEM;
            }
            if(targetProperty.tileType != TileData.TileType.ICE_BOMB_GEM) {
                targetProperty.tileHealth = 1;
            } else {
                // Ice bombs spawn with health 6. Every other random tile spawns with health 1.
                targetProperty.tileHealth = 6;
            }
        }
        tile.SetTileProperties(targetProperty.tileType, targetProperty.tileColor, targetProperty.tileHealth);
        tile.OnCreated();
        OnTileSpawned(tile);
    }

    public TileData.TileColor GetRandomTileColor() {
        // The integer Random.Range excludes its maximum, so MaxGemColor 6 gives colours 1 to 6.
        return (TileData.TileColor)Random.Range(1, MaxGemColor+1);
    }

    public void OnTileSpawned(Tile tile) {
        // The objective group is checked first, so a type in both groups is tracked only as an
        // objective gem.
        if(GameConsts.TILE_GROUP_OBJECTIVE.Contains(tile.tileData.tileType))
        {
            objectiveGems.Add(tile);
        }
        else if(GameConsts.TILE_GROUP_SPECIAL_EFFECT.Contains(tile.tileData.tileType))
        {
            specialEffectGems.Add(tile);
        }
    }

    public void OnTileCleared(Tile tile) {
        if(GameConsts.TILE_GROUP_OBJECTIVE.Contains(tile.tileData.tileType))
        {
            objectiveGems.Remove(tile);
        }
        else if(GameConsts.TILE_GROUP_SPECIAL_EFFECT.Contains(tile.tileData.tileType))
        {
            specialEffectGems.Remove(tile);
        }
        // Also removes the tile from cascadingTiles, so cleared tiles leave no stale cascade
        // entries.
        if(cascadingTiles.Contains(tile)) {
            cascadingTiles.Remove(tile);
        }
    }

    public void SetMaxGemColor(int num) {
        MaxGemColor = num;
    }

    public void AddQueuedTile(TileData data) {
        queuedGemList.Add(data);
    }

    public void AddProcessTile(Tile tile) {
        // A tile already waiting to be killed is not queued for processing.
        if(!waitingForProcessGems.Contains(tile) && !waitingForKillGems.Contains(tile)) {
            waitingForProcessGems.Add(tile);
        }
    }

    /// <summary>
    /// Killing takes precedence: the tile is taken out of the process list if it is there.
    /// </summary>
    public void AddDelayedKillTile(Tile tile) {
        if(!waitingForKillGems.Contains(tile)) {
            waitingForKillGems.Add(tile);
        }
        if(waitingForProcessGems.Contains(tile)) {
            waitingForProcessGems.Remove(tile);
        }
    }

    public bool IsOnProcessTile(Tile tile) {
        return waitingForProcessGems.Contains(tile);
    }

    public bool IsOnDelayedKillTile(Tile tile) {
        return waitingForKillGems.Contains(tile);
    }

}
