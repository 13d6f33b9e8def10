/*
 * Holds the session's game settings and per-level play state in one shared instance: mode, world,
 * level, score, remaining time and moves, and three star thresholds. LoadLevelInfomation reads the
 * level choice from MadLevel's arguments string. ReduceLimit counts down the limits after play
 * actions. The static helpers convert between a flat level ID and a 1-based world/level pair,
 * using 40 levels per world in mode 0 and 60 in every other mode.
 */
using UnityEngine;

[System.Serializable]
public class GameManager {
    public enum GameModes { NORMAL = 0, ARCADE = 1, TUTORIAL } // NORMAL is challenge
    public enum LimitTypes { TIME = 0, MOVE = 1 }

    private GameManager() {
        GameMode = 0;
        World = 1;
        Level = 1;
        StarRequire = new int[3];
        ResetStatus();
    }

    public int GameMode
    {
        get; set;
    }

    public int World
    {
        get; set;
    }

    public int Level
    {
        get; set;
    }

    public int  Point;
    public int  LimitType;
    public float TimeRemain;
    public int  MoveRemain;
    public int[] StarRequire;

    /// <summary>
    /// The instance is built eagerly, so the null check in Instance only matters if this field is
    /// ever cleared.
    /// </summary>
    private static GameManager instance = new GameManager();

    public static GameManager Instance {
        get {
            if (instance == null) {
                instance = new GameManager();
            }
            return instance;
        }
    }

    public void ResetStatus() {
        Point = 0;
        LimitType = 0;
        TimeRemain = 0f;
        MoveRemain = 0;
        for (int i = 0; i < 3; i++ ) {
            StarRequire[i] = 0;
        }
    }

    public void LoadLevelInfomation() {
        string targetLevelString = MadLevelManager.MadLevel.arguments;
        // With no arguments, fixed values are used and the star thresholds are filled in. Parsed
        // arguments leave StarRequire as it was.
        if(string.IsNullOrEmpty(targetLevelString)) {
            // For debug purpose
            GameMode = 1;
            World = 1;
            Level = 6;
            for (int i = 0; i <3; i ++) {
                // Level/STEP is integer division, so the level factor rises one step per
                // MULTIPLIER_STAR_LEVEL_STEP levels. Star i+1 needs (i+1) times the per-level
                // base, so the third threshold is three times the first before the world bonus is
                // added.
                StarRequire[i] = (i+1)*GameConsts.MULTIPLIER_STAR_REQUIRE_LEVEL*(Level/GameConsts.MULTIPLIER_STAR_LEVEL_STEP+1)+(World-1)*GameConsts.MULTIPLIER_STAR_REQUIRE_WORLD;
            }
        } else {
            // Expects at least three space-separated integers: mode, world, level. Fewer parts or
            // non-numeric text throw.
            string[] levelArgs = targetLevelString.Split(' ');
            GameMode = int.Parse(levelArgs[0]);
            World = int.Parse(levelArgs[1]);
            Level = int.Parse(levelArgs[2]);
        }
    }

    /// <summary>
    /// Both counters are reduced whatever LimitType is, and each is clamped at zero. For example,
    /// MoveRemain 1 with count 3 becomes 0.
    /// </summary>
    public void ReduceLimit(int count = 1) {
        TimeRemain -= count;
        if(TimeRemain<0) {
            TimeRemain = 0;
        }
        MoveRemain -= count;
        if(MoveRemain<0) {
            MoveRemain = 0;
        }
    }

    public int GetLimitType() {
        return LimitType;
    }

    /// <summary>
    /// Valid indexes are 0 to 2, since StarRequire has three entries.
    /// </summary>
    public int GetStarRequire(int level) {
        return StarRequire[level];
    }

    public static int LevelIDToWorld(int mode, int id) {
        // World & Level both start from 1! Not 0!
        if(mode == 0) {
            // Mode 0, id 41: (40/40)+1 gives world 2. Any other mode, id 61: world 2.
            return (id-1)/40+1;
        } else {
            return (id-1)/60+1;
        }
    }

    public static int LevelIDToLevel(int mode, int id) {
        if(mode == 0) {
            // Mode 0, id 41: 40%40+1 gives level 1, the inverse of WorldLevelToLevelID(0, 2, 1) =
            // 41.
            return (id-1)%40+1;
        } else {
            return (id-1)%60+1;
        }
    }

    public static int WorldLevelToLevelID(int mode, int world, int level) {
        if(mode == 0) {
            return (world-1)*40+level;
        } else {
            return (world-1)*60+level;
        }
    }
}
