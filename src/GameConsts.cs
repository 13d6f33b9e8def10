/*
 * Fixed tuning values shared across the game: board size, scoring multipliers, z-depths, timings,
 * feature switches, and groupings of directions and tile types. The values are constants, so code
 * reads them as fixed numbers and a change needs a rebuild. The static readonly lists fix only
 * which list is referenced; their contents can still be changed at run time by any caller, and
 * every reader would see the change.
 */
using System.Collections.Generic;
using UnityEngine;

public static class GameConsts
{
    public const bool MAP_EDITOR = false;

    /// <summary>
    /// Width × height gives the 80 cells that MapData sizes and fills its per-cell lists with.
    /// </summary>
    public const int MAP_WIDTH = 8;
    public const int MAP_HEIGHT = 10;
    public const int TREASURE_TYPES = 3;
    public const int MAX_MONSTER_HEALTH = 3;


    public const int MULTIPLIER_POINT = 10;
    public const int MULTIPLIER_MAX_SPECIAL_TILE_CONVERT = 6;
    public const int MULTIPLIER_STAR_LEVEL_STEP = 10;
    public const int MULTIPLIER_STAR_REQUIRE_LEVEL = 1500;
    public const int MULTIPLIER_STAR_REQUIRE_WORLD = 2000;
    public const int MULTIPLIER_GEM_FORMATION_BONUS = 250;

    public const int MULTIPLIER_GOLD_EACH_LEVEL = 1;
    public const int MULTIPLIER_GOLD_EACH_WORLD = 50;
    public const int MULTIPLIER_GOLD_BASE = 1000;

    public const float TILE_LOCAL_Z = -0.2f;
    public const float BORDER_LOCAL_Z = 0f;
    public const float CORNER_LOCAL_Z = -0.05f;
    public const float EFFECT_LOCAL_Z = -2f;
    public const float HELP_LOCAL_Z = -0.5f;
    public const float SELECTOR_LOCAL_Z = -0.5f;

    /// <summary>
    /// World size of one cell; PreConvertingEffect divides distances by it to count grids.
    /// </summary>
    public const float GRID_SIZE = 1.28f;
    /// <summary>
    /// Readonly rather than const because Mathf.Sqrt is a method call, which a const cannot hold.
    /// </summary>
    public static readonly float SQRT2 = Mathf.Sqrt(2);

    public const float SPEED_SWAP_TILE = 0.19f;
    /// <summary>
    /// An alias with the same value as SPEED_SWAP_TILE, so changing that one changes both.
    /// </summary>
    public const float SWAP_DURATION = SPEED_SWAP_TILE;
    /// <summary>
    /// Per-grid delay used by the projectile sweep. It sets both the spacing of the tile clears and
    /// the 10.5 × 0.1 s flight time.
    /// </summary>
    public const float SPEED_LIGHTNING_PROJECTILE_PER_GRID = 0.1f;
    public const float SPEED_PER_GRID = 0.2f;
    public const float SPEED_DROP_TILE_EACH_STEP = 0.11f;
    public const float TIME_SWAP_DELAY = 0.1f;
    public const float TIME_BREAK_ANIMATION = 0.3f;
    /// <summary>
    /// Holds the same 0.05 that the splash sweep writes as a literal step.
    /// </summary>
    public const float TIME_BETWEEN_MAGIC_HITS = 0.05f;
    public const float TIME_TRANSFORM_SPECIAL_TILE = 0.3f;
    public const float TIME_FINISH_MOVING_ANIMATION = 0.0f;
    public const float TIME_DELAY_BEFORE_SPECIAL_SWAP_EFFECT = 0.03f;
    public const float TIME_DELAY_AFTER_REROLLMAP = 0.5f;
    public const float TIME_DELAY_BEFORE_SHOWING_HELP = 10f;
    public const float TIME_GAMEPLAY_SHOWUP = 0.75f;
    public const float TIME_HUD_OBJECTIVE = 0.1f;

    public const float RATE_FORCE_SPAWN_TREASURE = 5f;
    public const float RATE_SPAWN_SPECIAL_TYPE = 1f;

    public const bool ENABLE_SWAP_WITH_EMPTY_GRID = false;
    public const bool DISPLAY_POINT_BUBBLE = false;
    public const bool ENABLE_DIAGONAL_DROP = false;
    public const bool ENABLE_SWAP_WHILE_PROCESS = true;
    public const bool ENABLE_PATCH_SPAWNER = true;
    public const bool ENABLE_SMOOTH_SHOWHIDE = true;
    public const bool ENABLE_FANCY_EFFECT = false;

    /// <summary>
    /// Only two of the four orthogonal directions are listed here, while the swappable and
    /// clear-affecting groups list all four.
    /// </summary>
    public static readonly List<Grid.Direction> DIRECTIONS_MATCHABLE = new List<Grid.Direction> { Grid.Direction.TOP, Grid.Direction.LEFT };
    public static readonly List<Grid.Direction> DIRECTIONS_SWAPPABLE = new List<Grid.Direction> { Grid.Direction.TOP, Grid.Direction.BOTTOM, Grid.Direction.LEFT, Grid.Direction.RIGHT };
    public static readonly List<Grid.Direction> DIRECTIONS_TILE_CLEAR_AFFECTING = new List<Grid.Direction> { Grid.Direction.TOP, Grid.Direction.BOTTOM, Grid.Direction.LEFT, Grid.Direction.RIGHT };
    public static readonly List<Grid.Direction> DIRECTIONS_ADJACENT = new List<Grid.Direction> { Grid.Direction.TOP, Grid.Direction.BOTTOM, Grid.Direction.LEFT, Grid.Direction.RIGHT };
    public static readonly List<Grid.Direction> DIRECTIONS_DIAGONAL = new List<Grid.Direction> { Grid.Direction.TOP_LEFT, Grid.Direction.BOTTOM_LEFT, Grid.Direction.TOP_RIGHT, Grid.Direction.BOTTOM_RIGHT };

    /// <summary>
    /// Membership in these lists is by value. A new tile type belongs to a group only once it is
    /// added here.
    /// </summary>
    public static readonly List<TileData.TileType> TILE_GROUP_SPECIAL_EFFECT = new List<TileData.TileType> { TileData.TileType.BOMB_GEM, TileData.TileType.LIGHTNING_GEM_HORIZONTAL, TileData.TileType.LIGHTNING_GEM_VERTICAL, TileData.TileType.MAGIC_GEM };
    public static readonly List<TileData.TileType> TILE_GROUP_BAD_EFFECT = new List<TileData.TileType> { TileData.TileType.MUD, TileData.TileType.ICE_BOMB_GEM, TileData.TileType.STONE };
    public static readonly List<TileData.TileType> TILE_GROUP_OBJECTIVE = new List<TileData.TileType> { TileData.TileType.TREASURE };
}
