/*
 * Serializable level description. It holds a positional list of integer settings, per-cell grid
 * and gem data, and objectives. Each getter reads one fixed position and catches any failure, such
 * as a short or null list, returning a default instead.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class MapData
{
    public List<int> GameSetting;
    public List<GridData> GridTypeMap;
    public List<TileData> PredefinedGems;
    public List<Objective> ObjectiveList;
    /// <summary>
    /// Lists here are only given a capacity of 80 and hold no entries. ResetMapData is what fills
    /// one default per cell.
    /// </summary>
    public MapData()
    {
        GameSetting = new List<int>();
        GridTypeMap = new List<GridData>(GameConsts.MAP_WIDTH * GameConsts.MAP_HEIGHT);
        PredefinedGems = new List<TileData>(GameConsts.MAP_WIDTH * GameConsts.MAP_HEIGHT);
        ObjectiveList = new List<Objective>();
    }
    public MapData ResetMapData()
    {
        GameSetting = new List<int>();
        GridTypeMap = new List<GridData>(GameConsts.MAP_WIDTH * GameConsts.MAP_HEIGHT);
        PredefinedGems = new List<TileData>(GameConsts.MAP_WIDTH * GameConsts.MAP_HEIGHT);

        for (int i = 0; i < GameConsts.MAP_WIDTH * GameConsts.MAP_HEIGHT; i++)
        {
            GridTypeMap.Add(new GridData());
            PredefinedGems.Add(new TileData());
        }
        ObjectiveList = new List<Objective>();
        // Returns the same instance so the call can be chained.
        return this;
    }

    public void LoadMapData(List<int> gSetting, List<GridData> gData, List<TileData> tData, List<Objective> oData)
    {
        // The given lists are stored as they are, so later changes by the caller show up here too.
        GameSetting = gSetting;
        GridTypeMap = gData;
        PredefinedGems = tData;
        ObjectiveList = oData;
    }

    public int GetGameMode()
    {
        try
        {
            return GameSetting[0];
        }
        catch
        {
            return 0;
        }
    }
    /// <summary>
    /// Star requirements begin at index 4, so star level 0 reads index 4 and level 2 reads index 6.
    /// </summary>
    public int GetStarRequire(int starLevel)
    {
        try
        {
            return GameSetting[4 + starLevel];
        }
        catch { return 0; }
    }
    public int GetLimitType()
    {
        try
        {
            return GameSetting[1];
        }
        catch { return 0; }
    }
    public int GetLimitCount()
    {
        try
        {
            return GameSetting[2];
        }
        catch { return 0; }
    }
    public int GetMaxGemType()
    {
        try
        {
            // A setting below 2 or a missing one yields 6. For example 5 stays 5, while 1 becomes
            // 6.
            if (GameSetting[3] < 2)
            {
                return 6;
            }
            return GameSetting[3];
        }
        catch
        {
            return 6;
        }
    }

    public Objective.ObjectiveType GetSubObjectiveType()
    {
        try
        {
            // Only the first objective is read; any further entries are ignored here.
            return ObjectiveList[0].objectiveType;
        }
        catch { return Objective.ObjectiveType.OT_BackplaneDestroy; }
    }

    public List<int> GetSubObjectiveArguments()
    {
        try
        {
            // The fallback is a new empty list on each call, so anything added to it is not kept.
            return ObjectiveList[0].objectiveArgs;
        }
        catch { return new List<int>(); }
    }

}
