/*
 * A serializable tile description of type, colour and health, which MapSerializer stores as
 * integers. The parameterless constructor gives a NOT_REAL tile with no colour and zero health.
 */
using System;

[Serializable]
public class TileData
{
    public enum TileType
    {
        NO_INIT_GEM_SLOT = -1,
        NOT_REAL = 0,
        NORMAL_GEM = 1,
        TIME_GEM = 2,
        LIGHTNING_GEM_VERTICAL = 3,
        LIGHTNING_GEM_HORIZONTAL = 4,
        BOMB_GEM = 5,
        ICE_BOMB_GEM = 6,
        MAGIC_GEM = 7,
        STONE = 8,
        MUD = 9,
        MONSTER = 10,
        TREASURE = 11,
    }
    /// <summary>
    /// NONE is 0 although it is listed last, so a zero read from a map file gives NONE.
    /// </summary>
    public enum TileColor
    {
        RED = 1,
        GREEN = 2,
        BLUE = 3,
        ORANGE = 4,
        YELLOW = 5,
        PURPLE = 6,
        WILDCARD = 7,
        RANDOM = 8,
        NONE = 0,
    }

    public TileType tileType;
    public TileColor tileColor;
    public int tileHealth;

    public TileData ()
    {
        tileType = TileType.NOT_REAL;
        tileColor = TileColor.NONE;
        tileHealth = 0;
    }

    /// <summary>
    /// The colour defaults to NONE and the health to 1.
    /// </summary>
    public TileData (TileType type, TileColor color = TileColor.NONE, int health = 1)
    {
        tileType = type;
        tileColor = color;
        tileHealth = health;
    }
}
