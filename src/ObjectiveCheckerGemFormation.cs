/*
 * Completes when a formation of red or wildcard gems, given as offsets in the objective's
 * arguments, has been found on the board the required number of times. The constructor reads that
 * count from objectiveArgs[0] and normalises the remaining x, y pairs into CheckList; each
 * ProcessChecker call then tries the pattern anchored at every grid, awarding points and removing
 * each match. Matched tiles are flagged as moving, so later anchors in the same scan cannot reuse
 * them.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectiveCheckerGemFormation : IObjectiveChecker
{
    public MapController mapController;

    public Objective objective;

    /// <summary>
    /// Flat list of offsets: even indexes hold x and odd indexes hold y.
    /// </summary>
    public List<int> CheckList;

    public int formationMatchedCounter = 0;
    public int totalMatchNeeded;

    public int formWidth = 0;
    public int formHeight = 0;

    private bool isCompleted = false;

    public ObjectiveCheckerGemFormation(MapController mc, Objective obj)
    {
        mapController = mc;
        objective = obj;
        isCompleted = false;
        formationMatchedCounter = 0;

        totalMatchNeeded = objective.objectiveArgs[0];

        formWidth = 0;
        formHeight = 0;

        InitCheckList();
    }

    public bool IsCompleted()
    {
        return isCompleted;
    }


    /// <summary>
    /// objectiveArgs from index 1 alternate x then y; the smallest x and y are subtracted so the
    /// pattern starts at offset zero, and formWidth and formHeight end as the largest offsets. The
    /// minimums start at 5, so no shift exceeds 5. Example: args 3, 2, 1, 3, 1, 2, 2 give points
    /// (2,1), (3,1), (2,2), then CheckList 0, 0, 1, 0, 0, 1 with width and height 1.
    /// </summary>
    private void InitCheckList()
    {
        CheckList = new List<int>();

        int inputMinX = 5; // maximum width
        int inputMinY = 5; // maximum height

        // look for adjustment (push all conetent flush to bottom left)
        for (int i = 1; i < objective.objectiveArgs.Count; i++)
        {
            int inputVal = objective.objectiveArgs[i];
            if (i % 2 == 1) // find minimum x
            {
                if (inputVal < inputMinX)
                {
                    inputMinX = inputVal;
                }

                if (inputVal > formWidth)
                {
                    formWidth = inputVal;
                }
            }
            else // find minimum y
            {
                if (inputVal < inputMinY)
                {
                    inputMinY = inputVal;
                }

                if (inputVal > formHeight)
                {
                    formHeight = inputVal;
                }
            }

            CheckList.Add(inputVal);
        }

        // update all points
        for (int i = 0; i < CheckList.Count; i++)
        {
            if (i % 2 == 0) // adjust x
            {
                CheckList[i] = CheckList[i] - inputMinX;
            }
            else // adjust y
            {
                CheckList[i] = CheckList[i] - inputMinY;
            }
        }

        // adjust width and height
        formWidth -= inputMinX;
        formHeight -= inputMinY;
    }

    /// <summary>
    /// Ignores fakeSwap and returns true when at least one formation was found in this call;
    /// several matches in one scan each add to the counter.
    /// </summary>
    public bool ProcessChecker(bool fakeSwap = false)
    {
        if (isCompleted)
        {
            return false;
        }
        bool hasMatch = false;

        for (int q = 0; q < mapController.GridList.Count; q++)
        {
            Grid g = mapController.GridList[q];
            if (CheckFormationAt(g))
            {
                formationMatchedCounter++;
                if (formationMatchedCounter >= totalMatchNeeded)
                {
                    isCompleted = true;
                }

                hasMatch = true;
            }
        }

        return hasMatch;
    }

    /// <summary>
    /// Anchors the pattern at this grid; an offset reaching MAP_WIDTH or MAP_HEIGHT, an empty or
    /// moving tile, or a tile that is neither RED nor WILDCARD rejects the anchor. On success the
    /// bonus is added and the tiles are executed.
    /// </summary>
    private bool CheckFormationAt(Grid grid)
    {
        List<Tile> foundList = new List<Tile>();

        int baseX = grid.PositionX;
        int baseY = grid.PositionY;

        // look to match
        for (int i = 0; i < CheckList.Count; i += 2)
        {
            int x = baseX + CheckList[i];
            int y = baseY + CheckList[i + 1];
            if (x >= GameConsts.MAP_WIDTH || y >= GameConsts.MAP_HEIGHT)
            {
                return false;
            }

            // Grid ids are stored column by column as x * MAP_HEIGHT + y.
            Grid g = mapController.GridList[x * GameConsts.MAP_HEIGHT + y];
            Tile t = g.GetTile();

            if (t == null || t.isMoving)
            {
                return false;
            }

            if (t.tileData.tileColor == TileData.TileColor.RED || t.tileData.tileColor == TileData.TileColor.WILDCARD)
            {
                foundList.Add(t);
            }
            else
            {
                return false;
            }
        }

        // execute
        GameplayController.instance.IncreasePoint(GameConsts.MULTIPLIER_GEM_FORMATION_BONUS, Vector3.zero, false);

        Execute(foundList);

        return true;
    }

    private void Execute(List<Tile> foundList)
    {
        for (int i = 0; i < foundList.Count; i++)
        {
            TileKill(foundList[i], i == foundList.Count - 1);
        }

        AudioController.PlaySFX("sfx_prompt");
    }

    /// <summary>
    /// Cancels earlier tweens, recentres the tile and marks it moving, then pulses its scale; after
    /// 1.2 seconds the scale is reset, a copy flies to the collect position and the tile is
    /// damaged. Only the last tile of a formation gets triggerStep, which adds 0.3 seconds to its
    /// flight.
    /// </summary>
    private void TileKill(Tile tile, bool triggerStep = false)
    {
        tile.SetTileActive(true);
        tile.SetTileEnhanceActive(false);

        LeanTween.cancel(tile.gameObject);

        tile.isMoving = true;
        tile.isOnClearingProcess = false;
        tile.transform.localPosition = new Vector3(0, 0, tile.transform.localPosition.z);

        LeanTween.scale(tile.gameObject, new Vector3(0.8f, 0.8f, 0.8f), 0.2f).setLoopPingPong(-1);
        LeanTween.delayedCall(tile.gameObject, 1.2f, () =>
        {
            tile.transform.localScale = new Vector3(1, 1, 1);
            GameObject fakeObj = GameObject.Instantiate(tile.gameObject);
            fakeObj.transform.position = tile.transform.position;


            fakeObj.transform.localScale = tile.transform.lossyScale;
            mapController.MoveObjectToCollectPosition(fakeObj, 0, 0.5f + (triggerStep ? 0.3f : 0f), triggerStep);
            tile.Damage();
        });
    }
}
