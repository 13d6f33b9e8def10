/*
 * Produces lists of grid ids for a board stored column by column, where cell (x, y) has id x *
 * MAP_HEIGHT + y. GetIDList orders every id for a sweep matching a direction, GetGroupStartIDList
 * gives the edge cells for a direction, and GetPossibleMoveDirections gives the directions at
 * right angles to a straight one. Each call builds a new list.
 */
using System.Collections.Generic;

public static class MapUtilities
{
    /// <summary>
    /// Returns all MAP_WIDTH * MAP_HEIGHT ids in an order set by the direction, except CENTER,
    /// which returns an empty list. Example with width 3 and height 2: BOTTOM walks y upward with x
    /// ascending inside each row, giving 0, 2, 4, 1, 3, 5, while LEFT walks column by column,
    /// giving 0 to 5 in order.
    /// </summary>
    public static List<int> GetIDList(Grid.Direction direction)
    {
        List<int> result = new List<int>();

        switch (direction)
        {
            // The left diagonals share the row order of their straight neighbour; only the right
            // diagonals reverse x.
            case Grid.Direction.BOTTOM_LEFT:
            case Grid.Direction.BOTTOM:
                for (int yIndex = 0; yIndex < GameConsts.MAP_HEIGHT; yIndex++)
                {
                    for (int xIndex = 0; xIndex < GameConsts.MAP_WIDTH; xIndex++)
                    {
                        result.Add(xIndex * GameConsts.MAP_HEIGHT + yIndex);
                    }
                }
                break;

            // Same rows as BOTTOM, but each row runs from the highest x down: 4, 2, 0, 5, 3, 1 in
            // the 3 by 2 example.
            case Grid.Direction.BOTTOM_RIGHT:
                for (int yIndex = 0; yIndex < GameConsts.MAP_HEIGHT; yIndex++)
                {
                    for (int xIndex = GameConsts.MAP_WIDTH - 1; xIndex >= 0; xIndex--)
                    {
                        result.Add(xIndex * GameConsts.MAP_HEIGHT + yIndex);
                    }
                }
                break;

            // Rows from the highest y down, each from x = 0: 1, 3, 5, 0, 2, 4 in the 3 by 2
            // example.
            case Grid.Direction.TOP_LEFT:
            case Grid.Direction.TOP:
                for (int yIndex = GameConsts.MAP_HEIGHT - 1; yIndex >= 0; yIndex--)
                {
                    for (int xIndex = 0; xIndex < GameConsts.MAP_WIDTH; xIndex++)
                    {
                        result.Add(xIndex * GameConsts.MAP_HEIGHT + yIndex);
                    }
                }
                break;
            case Grid.Direction.TOP_RIGHT:
                for (int yIndex = GameConsts.MAP_HEIGHT - 1; yIndex >= 0; yIndex--)
                {
                    for (int xIndex = GameConsts.MAP_WIDTH - 1; xIndex >= 0; xIndex--)
                    {
                        result.Add(xIndex * GameConsts.MAP_HEIGHT + yIndex);
                    }
                }
                break;

            case Grid.Direction.LEFT:
                for (int xIndex = 0; xIndex < GameConsts.MAP_WIDTH; xIndex++)
                {
                    for (int yIndex = 0; yIndex < GameConsts.MAP_HEIGHT; yIndex++)
                    {
                        result.Add(xIndex * GameConsts.MAP_HEIGHT + yIndex);
                    }
                }
                break;

            // Columns from the highest x down, each with y ascending: 4, 5, 2, 3, 0, 1 in the 3 by
            // 2 example.
            case Grid.Direction.RIGHT:
                for (int xIndex = GameConsts.MAP_WIDTH - 1; xIndex >= 0; xIndex--)
                {
                    for (int yIndex = 0; yIndex < GameConsts.MAP_HEIGHT; yIndex++)
                    {
                        result.Add(xIndex * GameConsts.MAP_HEIGHT + yIndex);
                    }
                }
                break;

            case Grid.Direction.CENTER:
                break;

            // Any other value falls back to the LEFT order.
            default:
                for (int xIndex = 0; xIndex < GameConsts.MAP_WIDTH; xIndex++)
                {
                    for (int yIndex = 0; yIndex < GameConsts.MAP_HEIGHT; yIndex++)
                    {
                        result.Add(xIndex * GameConsts.MAP_HEIGHT + yIndex);
                    }
                }
                break;

        }

        return result;
    }

    /// <summary>
    /// Returns the edge cells for a direction: TOP gives the cells with y = MAP_HEIGHT - 1, BOTTOM
    /// those with y = 0, LEFT column 0 and RIGHT the last column. A diagonal joins the row of its
    /// vertical part with the column of its horizontal part, so the shared corner is listed twice;
    /// in the 3 by 2 example TOP_LEFT gives 1, 3, 5, 0, 1. CENTER lists every id, and any other
    /// value falls back to the BOTTOM row.
    /// </summary>
    public static List<int> GetGroupStartIDList(Grid.Direction direction)
    {
        List<int> result = new List<int>();

        switch (direction)
        {
            case Grid.Direction.TOP_LEFT:
                for (int xIndex = 0; xIndex < GameConsts.MAP_WIDTH; xIndex++)
                {
                    result.Add(xIndex * GameConsts.MAP_HEIGHT + GameConsts.MAP_HEIGHT - 1);
                }
                for (int yIndex = 0; yIndex < GameConsts.MAP_HEIGHT; yIndex++)
                {
                    result.Add(0 + yIndex);
                }
                break;
            case Grid.Direction.BOTTOM_LEFT:
                for (int xIndex = 0; xIndex < GameConsts.MAP_WIDTH; xIndex++)
                {
                    result.Add(xIndex * GameConsts.MAP_HEIGHT);
                }
                for (int yIndex = 0; yIndex < GameConsts.MAP_HEIGHT; yIndex++)
                {
                    result.Add(0 + yIndex);
                }
                break;
            case Grid.Direction.TOP_RIGHT:
                for (int xIndex = 0; xIndex < GameConsts.MAP_WIDTH; xIndex++)
                {
                    result.Add(xIndex * GameConsts.MAP_HEIGHT + GameConsts.MAP_HEIGHT - 1);
                }
                for (int yIndex = 0; yIndex < GameConsts.MAP_HEIGHT; yIndex++)
                {
                    result.Add((GameConsts.MAP_WIDTH - 1) * GameConsts.MAP_HEIGHT + yIndex);
                }
                break;
            case Grid.Direction.BOTTOM_RIGHT:
                for (int xIndex = 0; xIndex < GameConsts.MAP_WIDTH; xIndex++)
                {
                    result.Add(xIndex * GameConsts.MAP_HEIGHT);
                }
                for (int yIndex = 0; yIndex < GameConsts.MAP_HEIGHT; yIndex++)
                {
                    result.Add((GameConsts.MAP_WIDTH - 1) * GameConsts.MAP_HEIGHT + yIndex);
                }
                break;
            case Grid.Direction.TOP:
                for (int xIndex = 0; xIndex < GameConsts.MAP_WIDTH; xIndex++)
                {
                    result.Add(xIndex * GameConsts.MAP_HEIGHT + GameConsts.MAP_HEIGHT - 1);
                }
                break;
            case Grid.Direction.BOTTOM:
                for (int xIndex = 0; xIndex < GameConsts.MAP_WIDTH; xIndex++)
                {
                    result.Add(xIndex * GameConsts.MAP_HEIGHT);
                }
                break;

            case Grid.Direction.LEFT:
                for (int yIndex = 0; yIndex < GameConsts.MAP_HEIGHT; yIndex++)
                {
                    result.Add(0 + yIndex);
                }
                break;

            case Grid.Direction.RIGHT:
                for (int yIndex = 0; yIndex < GameConsts.MAP_HEIGHT; yIndex++)
                {
                    result.Add((GameConsts.MAP_WIDTH - 1) * GameConsts.MAP_HEIGHT + yIndex);
                }
                break;

            case Grid.Direction.CENTER:
                for (int id = 0; id < GameConsts.MAP_WIDTH * GameConsts.MAP_HEIGHT; id++)
                {
                    result.Add(id);
                }
                break;

            default:
                for (int xIndex = 0; xIndex < GameConsts.MAP_WIDTH; xIndex++)
                {
                    result.Add(xIndex * GameConsts.MAP_HEIGHT);
                }
                break;
        }

        return result;
    }

    // used for move available directions
    public static List<Grid.Direction> GetPossibleMoveDirections(Grid.Direction dir)
    {
        // Only the four straight directions get an answer, the pair at right angles to them;
        // diagonals, CENTER and any other value yield an empty list.
        List<Grid.Direction> result = new List<Grid.Direction>();

        switch (dir)
        {
            case Grid.Direction.TOP:
            case Grid.Direction.BOTTOM:
                result.Add(Grid.Direction.LEFT);
                result.Add(Grid.Direction.RIGHT);
                break;
            case Grid.Direction.LEFT:
            case Grid.Direction.RIGHT:
                result.Add(Grid.Direction.TOP);
                result.Add(Grid.Direction.BOTTOM);
                break;
            default:
                break;
        }

        return result;
    }
}
