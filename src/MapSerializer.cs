/*
 * Reads and writes level maps as four text lines: game settings, per-cell grid data, per-cell
 * predefined gems and objectives. Fields are separated by tabs and values within a field by
 * commas. SerializeMapData writes a file under Outputs/, while DeSerializeObject loads a Resources
 * text asset and gives its four lines to MapDataFromString. GetMapDir builds the resource paths.
 * Parsing is lenient: unreadable numbers become 0, and any failure during loading gives a reset
 * MapData.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MapSerializer
{
    private const string MAP_DATA_OUTPUT_DIR = "Outputs/";
    private const string MAP_CHALLENGE_SUBDIR = "ChallengeMaps/";
    private const string MAP_ARCADE_SUBDIR = "ArcadeMaps/";
    private const string MAP_DATA_NAME = "map";

    // ================================ Map Data Serializers =======================================

    public static void SerializeMapData (string filename, MapData data)
    {
        string[] finalStr = { "Setting line", "Grid line", "Gem line", "Objective Line" };
        string gameSettingStr = string.Empty;
        // Writes exactly the first seven settings; the trailing tab is then removed.
        for (int i = 0; i < 7; i++) {
            gameSettingStr += data.GameSetting[i] + "\t";
        }
        gameSettingStr =gameSettingStr.Remove (gameSettingStr.Length - 1);

        string gridSettingStr = string.Empty;
        // One field per cell, with five values: grid type, mod type, mod data, passive mod type
        // and passive mod data; an example field is 1,0,0,0,0.
        for (int i = 0; i < GameConsts.MAP_WIDTH * GameConsts.MAP_HEIGHT; i ++) {
            GridData _gd = data.GridTypeMap[i];
            gridSettingStr += (int)_gd.gridType + ",";
            gridSettingStr += (int)_gd.gridModType + ",";
            gridSettingStr += _gd.gridModData + ",";
            gridSettingStr += (int)_gd.gridPassiveModType + ",";
            gridSettingStr += _gd.gridPassiveModData + "\t";
        }
        gridSettingStr =gridSettingStr.Remove (gridSettingStr.Length - 1);
        string gemSettingStr = string.Empty;
        // One field per cell, with three values: tile type, colour and health.
        for (int i = 0; i < GameConsts.MAP_WIDTH * GameConsts.MAP_HEIGHT; i++) {
            TileData _td = data.PredefinedGems[i];
            gemSettingStr += (int)_td.tileType + ",";
            gemSettingStr += (int)_td.tileColor + ",";
            gemSettingStr += _td.tileHealth + "\t";
        }
        gemSettingStr = gemSettingStr.Remove(gemSettingStr.Length - 1);
        string objStr = string.Empty;
        // Each objective becomes its type followed by its arguments; Remove drops the trailing
        // comma before the tab.
        for (int i = 0; i < data.ObjectiveList.Count; i++) {
            Objective obj = data.ObjectiveList[i];
            objStr += (int)obj.objectiveType + ",";
            if (obj.objectiveArgs.Count > 0) {
                for (int n = 0; n < obj.objectiveArgs.Count; n++) {
                    objStr += obj.objectiveArgs[n] + ",";
                }
            }
            objStr = objStr.Remove(objStr.Length - 1);
            objStr += "\t";
        }
        objStr = objStr.Remove(objStr.Length - 1);
        finalStr[0] = gameSettingStr;
        finalStr[1] = gridSettingStr;
        finalStr[2] = gemSettingStr;
        finalStr[3] = objStr;
        string path = MAP_DATA_OUTPUT_DIR + filename + ".txt";
        // Creates the Outputs directory if needed; WriteAllLines overwrites any existing file.
        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
        System.IO.File.WriteAllLines(path, finalStr);
    }

    public static MapData DeSerializeObject (string filename)
    {
        try {
            string[] finalStr = new string[4];
            // filename is a Resources path without extension, as built by GetMapDir.
            TextAsset t = (TextAsset)Resources.Load (filename, typeof(TextAsset));
            string str = t.ToString ();
            // Splitting on both CR and LF and dropping empty entries lets LF and CRLF files both
            // give four lines and skips blank lines.
            finalStr = str.Split (new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            return MapDataFromString(finalStr[0], finalStr[1], finalStr[2], finalStr[3]);
        } catch {
            return new MapData().ResetMapData();
        }
    }

    public static MapData MapDataFromString(string gSettingStr,string gridStr,string gemStr,string objStr)
    {
        MapData result = new MapData();
        // The cell loop writes into existing GridTypeMap and PredefinedGems entries, so after the
        // reset they must hold one object per cell; settings and objectives are appended.
        result.ResetMapData();
        Debug.Log(gSettingStr);
        // Spaces also separate fields, and repeated separators give empty fields that parse as 0.
        string[] gameSettingList = gSettingStr.Split(new char[] { '\t', ' ', });
        string[] gridList = gridStr.Split(new char[] { '\t', ' ', });
        string[] gemList = gemStr.Split(new char[] { '\t', ' ', });
        string[] objList = objStr.Split(new char[] { '\t', ' ', });

        for (int i = 0; i < gameSettingList.GetLength(0); i++) {
            result.GameSetting.Add(QuickIntCast(gameSettingList[i]));
        }

        for (int i = 0; i < GameConsts.MAP_WIDTH * GameConsts.MAP_HEIGHT; i++) {
            string[] gridInfo = gridList[i].Split(new char[] { ',' });
            GridData _gd = result.GridTypeMap[i];
            _gd.gridType = (GridData.GridType)QuickIntCast(gridInfo[0]);
            _gd.gridModType = (GridData.GridModType)QuickIntCast(gridInfo[1]);
            _gd.gridModData = QuickIntCast(gridInfo[2]);
            _gd.gridPassiveModType = (GridData.GridPassiveModType)QuickIntCast(gridInfo[3]);
            _gd.gridPassiveModData = QuickIntCast(gridInfo[4]);
            string[] gemInfo = gemList[i].Split(new char[] { ',' });
            TileData _td = result.PredefinedGems[i];
            _td.tileType = (TileData.TileType)QuickIntCast(gemInfo[0]);
            _td.tileColor = (TileData.TileColor)QuickIntCast(gemInfo[1]);
            _td.tileHealth = QuickIntCast(gemInfo[2]);
        }

        // The first value is the objective type and the rest are arguments. An empty objective
        // line yields one OT_BackplaneDestroy objective, because the empty string parses as 0.
        for (int i = 0; i < objList.GetLength(0); i++) {
            string[] objInfo = objList[i].Split (new char[] { ',' });
            Objective obj = new Objective ();
            obj.objectiveType = (Objective.ObjectiveType)QuickIntCast (objInfo [0]);
            obj.objectiveArgs = new List<int> ();
            for (int j = 1; j < objInfo.GetLength (0); j++) {
                obj.objectiveArgs.Add (QuickIntCast (objInfo [j]));
            }
            result.ObjectiveList.Add (obj);
        }
        return result;
    }


    // ================================ UTIL ====================================================
    public static string GetMapDir(int GameMode, int World, int Level)
    {
        string subdir = string.Empty;
        subdir = (GameMode == 0) ? MAP_CHALLENGE_SUBDIR : MAP_ARCADE_SUBDIR;
        string name = MAP_DATA_NAME + World + "-" + Level;
        return subdir + name;
    }

    public static string GetMapDir(int GameMode, string mapName)
    {
        string subdir = string.Empty;
        subdir = (GameMode == 0) ? MAP_CHALLENGE_SUBDIR : MAP_ARCADE_SUBDIR;
        return subdir + mapName;
    }

    private static int QuickIntCast(string input)
    {
        // TryParse leaves 0 on failure, so empty, malformed or overflowing text reads as 0.
        int num = 0;
        int.TryParse(input, out num);
        return num;
    }

}
