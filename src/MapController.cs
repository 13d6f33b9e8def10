/*
 * Runs a match-3 board stored as one flat GridList, where the grid at column x and row y sits at
 * index x * MAP_HEIGHT + y. It loads a level's grid layout, turns matches into special gems,
 * executes tiles and runs the drop, spawn, cascade, bonus and reshuffle phases, most of which
 * return a delay that the caller uses to pace its loop. A turn opens with StartProcessingPhase,
 * and FinishProcessingPhase is then reached twice: once to run end-of-turn grid effects, once to
 * close processing and check for moves. The emptyGrids list and tileManager's cascadingTiles and
 * waitingForProcessGems queues carry work between phases. Timed effects are scheduled with
 * LeanTween, and isGameFreezed or gameInterceptorCount on GameplayController hold the loop while
 * they play.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using tk2dRuntime.TileMap;

[Serializable]
public class MapController : MonoBehaviour
{
    public bool showGrid = true;
    public MapData mapData;
    public List<Grid> GridList;

    public ITileSpawner tileSpawner;
    public IMapConditionChecker mapConditionChecker;
    public TileManagerMatch3 tileManager;

    public IGameInputProcessor gameInputProcessor;
    public IGameInputControl gameInputControl;
    /// <summary>
    /// Set and cleared elsewhere; ResetMapState puts it back to false along with the other turn
    /// flags below.
    /// </summary>
    public bool isSwapping;
    public bool isProcessing;
    /// <summary>
    /// Armed by StartProcessingPhase on a new turn and consumed by the next FinishProcessingPhase,
    /// which decides which of its two branches runs.
    /// </summary>
    public bool canRunFinishTurn;
    public bool isObjectiveFinished;
    /// <summary>
    /// Cleared on reset and whenever a processing phase fully ends.
    /// </summary>
    public List<Grid> processingGrids;
    /// <summary>
    /// Grids whose tiles were executed; ExecuteTile adds each grid at most once, while
    /// ResetMapState appends the whole GridList without clearing first.
    /// </summary>
    public List<Grid> emptyGrids;

    /// <summary>
    /// Pair of grids whose tiles ShowHelp nudges toward each other as a hint; SetHelpGrid must set
    /// both before ShowHelp or HideHelp run.
    /// </summary>
    public Grid helpGrid1;
    public Grid helpGrid2;

    /// <summary>
    /// Handles of the looping hint tweens, kept so HideHelp can cancel them; null means no hint is
    /// playing.
    /// </summary>
    public LTDescr helpAction1 = null;
    public LTDescr helpAction2 = null;

    public Transform gridSelector;
    public MapBorder mapBorder;

    /// <summary>
    /// Counts outstanding dim requests so nested effects can share one dim screen.
    /// </summary>
    public int dimCounter;
    public GameObject dimScreen;

    public List<Transform> collectionPositions;
    public IObjectiveHUD objectiveHUDControl;

    /// <summary>
    /// Plain matches counted toward the periodic lightning reward in OnMatch; reset to 0 each time
    /// it reaches 30.
    /// </summary>
    private int matchCount;

    public tk2dSpriteAnimator bonusSpawnPos;
    public Transform bonusSpawnMessage;

    public NoMoreMoveBottle noMoreMoveBottle;
    public Transform lastTryMessage;
    public Transform warningMessage;
    public tk2dSprite warningImage;
    public bool isShowedWarning;

    public Transform victoryMessage;
    public Transform failedMessage;

    /// <summary>
    /// Either part can be skipped: resetGrid puts every grid back to a plain normal grid with no
    /// mods, resetTile empties every grid of its tile; the turn flags and processing lists are
    /// reset in both cases.
    /// </summary>
    public void ResetMapState(bool resetGrid = true, bool resetTile = true)
    {
        for (int i = 0; i < GridList.Count; i++)
        {
            Grid cGrid = GridList[i];

            if (resetGrid)
            {
                cGrid.SetGridType(GridData.GridType.NORMAL_GRID);
                cGrid.SetGridMod(GridData.GridModType.NO_GRIDMOD, 0);
                cGrid.SetGridPassiveMod(GridData.GridPassiveModType.NO_PASSIVE_GRIDMOD, 0);
            }

            if (resetTile)
            {
                Tile oTile = cGrid.GetTile();
                if (oTile != null)
                {
                    // Tweens are cancelled before pooling so a pooled tile does not keep moving
                    // from an animation started on the old board.
                    LeanTween.cancel(oTile.gameObject);
                    ObjectManager.Instance.ReturnTileToPool(oTile);
                }
                // Runs even when the grid had no tile, so every grid ends up empty.
                cGrid.SetTile(null);
            }
        }

        processingGrids.Clear();
        emptyGrids.AddRange(GridList);

        tileManager.cascadingTiles.Clear();

        isSwapping = false;
        isProcessing = false;
        canRunFinishTurn = false;
        isObjectiveFinished = false;
    }

    public void LoadMap(int GameMode, int World, int Level)
    {
        // The previous board is cleared and its tiles pooled before the new layout is read and
        // applied.
        ResetMapState();

        mapData = MapSerializer.DeSerializeObject(MapSerializer.GetMapDir(GameMode, World, Level));
        LoadMapState(mapData);
        Debug.Log("vkl "+mapData.GetLimitCount());
    }

    public void LoadMap(int GameMode, string mapName)
    {
        ResetMapState();

        mapData = MapSerializer.DeSerializeObject(MapSerializer.GetMapDir(GameMode, mapName));
        LoadMapState(mapData);
    }

    /// <summary>
    /// Copies each grid's type, mod and passive mod from data.GridTypeMap by index, so the map data
    /// must hold at least GridList.Count entries in the same order as GridList.
    /// </summary>
    private void LoadMapState(MapData data)
    {
        for (int i = 0; i < GridList.Count; i++)
        {
            GridData gi = data.GridTypeMap[i];

            GridList[i].SetGridType(gi.gridType);
            GridList[i].SetGridMod(gi.gridModType, gi.gridModData);
            GridList[i].SetGridPassiveMod(gi.gridPassiveModType, gi.gridPassiveModData);
        }
        tileManager.SetMaxGemColor(data.GetMaxGemType());
        // The random tile pool is rebuilt per level; TIME_GEM goes into it only on levels limited
        // by time.
        tileManager.randomTileType.Clear();

        if (data.GetLimitType() == (int)GameManager.LimitTypes.TIME)
        {
            tileManager.randomTileType.Add(TileData.TileType.TIME_GEM);
        }

        mapBorder.CreateAll();
        // Clears the mud conversion flag so the first turn of the new level starts as if no mud
        // had converted.
        Mud.ConvertedThisTurn = false;
    }

    #region Processing Control

    public void OnObjectiveFinish()
    {
        isObjectiveFinished = true;
        MyDebug.Log("finished");
    }

    public void StartProcessingPhase(bool newTurn = true)
    {
        // A new turn (a swap) spends a move and arms the turn-end pass. Other calls only keep
        // processing on.
        if (newTurn)
        {
            canRunFinishTurn = true;

            // One move is spent per swap; cascades that call this with newTurn false spend
            // nothing.
            GameManager.Instance.MoveRemain--;
        }
        
        // The selector and hint are hidden before tiles start moving, and HideHelp also snaps
        // hinted tiles back to their grid centers.
        HideGridSelector();
        HideHelp();

        isProcessing = true;
    }

    /// <summary>
    /// Runs in two passes. After a swap canRunFinishTurn is true, so the first call runs each
    /// grid's end-of-turn logic, may set an execution delay and raises cascadeFlag so the board
    /// settles again, leaving isProcessing on. The next call, with the flag now false, ends
    /// processing; if no move is left it starts the reshuffle and keeps isProcessing true so input
    /// stays blocked until the reshuffle finishes.
    /// </summary>
    public void FinishProcessingPhase()
    {
        if (canRunFinishTurn)
        {
            canRunFinishTurn = false;

            bool shouldExecute = false;
            float executionDelay = 0;

            for (int i = 0; i < GridList.Count; i++)
            {
                // Uses |= rather than ||, so every grid's OnTurnEnded runs even after one has
                // already returned true; each may also add to executionDelay through the ref.
                shouldExecute |= GridList[i].OnTurnEnded(ref executionDelay);
            }

            if (shouldExecute)
            {
                GameplayController.instance.SetExecutionDelay(executionDelay);
            }
            GameplayController.instance.cascadeFlag = true;
        }
        else
        {
            isProcessing = false;

            if (!mapConditionChecker.CheckAvailableMove())
            {
                NoMoreMove();
                isProcessing = true;
            }

            processingGrids.Clear();
            Mud.ConvertedThisTurn = false;
        }
    }

    /// <summary>
    /// Checks run in a fixed priority: lengthCount of 4 or more makes a magic gem before dirCount
    /// is looked at, then dirCount of 2 or more makes a bomb, then lengthCount of exactly 3 makes a
    /// lightning gem. For example lengthCount 4 with dirCount 2 gives a magic gem. Anything else
    /// only gets value 1 and returns false.
    /// </summary>
    public bool UpgradeTile(Tile tile, int lengthCount, int dirCount, Grid.Direction swapDirection = Grid.Direction.UNKNOWN, Grid.Direction matchDirection = Grid.Direction.UNKNOWN)
    {
        bool specialTileCreated = false;
        if (lengthCount >= 4)
        {
            tile.OnUpgrade();
            // The magic gem has no color; the bomb and lightning gems below keep the matched
            // tile's color.
            tile.TransformInto(new TileData(TileData.TileType.MAGIC_GEM, TileData.TileColor.NONE, 1));
            tile.SetValue(4);
            specialTileCreated = true;
            // Magic gems report a length-5 match, bombs and lightning gems a length-4 match, which
            // picks the lightning reward in OnMatch.
            OnMatch(5);
        }
        else if (dirCount >= 2)
        {
            tile.OnUpgrade();
            tile.TransformInto(new TileData(TileData.TileType.BOMB_GEM, tile.tileData.tileColor, 1));
            tile.SetValue(2);
            specialTileCreated = true;
            OnMatch(4);
        }
        else if (lengthCount == 3)
        {
            tile.OnUpgrade();
            // A swap direction, when known, decides orientation directly: a left or right swap
            // gives a horizontal gem. Without one, the match direction is used with the axis
            // flipped, so a left or right match gives a vertical gem. If both are UNKNOWN, no
            // transform happens, but value 3 and the true result still apply.
            if (swapDirection == Grid.Direction.LEFT || swapDirection == Grid.Direction.RIGHT)
            {
                tile.TransformInto(new TileData(TileData.TileType.LIGHTNING_GEM_HORIZONTAL, tile.tileData.tileColor, 1));
            }
            else if (swapDirection == Grid.Direction.TOP || swapDirection == Grid.Direction.BOTTOM)
            {
                tile.TransformInto(new TileData(TileData.TileType.LIGHTNING_GEM_VERTICAL, tile.tileData.tileColor, 1));
            }
            else if (matchDirection == Grid.Direction.LEFT || matchDirection == Grid.Direction.RIGHT)
            {
                tile.TransformInto(new TileData(TileData.TileType.LIGHTNING_GEM_VERTICAL, tile.tileData.tileColor, 1));
            }
            else if (matchDirection == Grid.Direction.TOP || matchDirection == Grid.Direction.BOTTOM)
            {
                tile.TransformInto(new TileData(TileData.TileType.LIGHTNING_GEM_HORIZONTAL, tile.tileData.tileColor, 1));
            }
            tile.SetValue(3);
            specialTileCreated = true;
            OnMatch(4);
        }
        else
        {
            tile.SetValue(1);
        }
        return specialTileCreated;
    }

    /// <summary>
    /// Grants lightning strikes as a match reward. Nothing happens in tutorial mode, during the
    /// final try or bonus phase, or after the game has ended.
    /// </summary>
    public void OnMatch(int length)
    {
        if (GameManager.Instance.GameMode == (int)GameManager.GameModes.TUTORIAL)
        {
            return;
        }

        if (GameplayController.instance.finalTryFlag || GameplayController.instance.bonusingFlag)
        {
            return;
        }

        if (GameplayController.instance.isGameEnded)
        {
            return;
        }

        if (length == 4)
        {
            // GetLightningableGrids(1) returns at most one grid, so this loop strikes at most
            // once; the 0.2 s stagger only matters for larger counts.
            List<Grid> lightningableGrids = GetLightningableGrids(1);

            if (lightningableGrids.Count > 0)
            {
                for (int i = 0; i < lightningableGrids.Count; i++)
                {
                    Grid gr = lightningableGrids[i];

                    LeanTween.delayedCall(i * 0.2f, () =>
                    {
                        CommonEffects.LightningStrike(gr);
                    });
                }
            }
        }
        else if (length == 5)
        {
            List<Grid> lightningableGrids = GetLightningableGrids(1);

            if (lightningableGrids.Count > 0)
            {
                CommonEffects.LightningStrike(lightningableGrids[0]);
            }
            // The second target is looked up 0.4 s later, against the board as it is then, rather
            // than in the same search as the first.
            LeanTween.delayedCall(0.4f, () =>
            {
                List<Grid> secondlightningableGrids = GetLightningableGrids(1);

                if (secondlightningableGrids.Count > 0)
                {
                    CommonEffects.LightningStrike(secondlightningableGrids[0]);
                }
            });
        }
        else
        {
            // Any other length counts toward a periodic reward: on the 30th such match the counter
            // resets and a strike fires.
            matchCount++;

            if (matchCount >= 30)
            {
                matchCount = 0;

                List<Grid> lightningableGrids = GetLightningableGrids(1);

                for (int i = 0; i < lightningableGrids.Count; i++)
                {
                    Grid gr = lightningableGrids[i];

                    LeanTween.delayedCall(i * 0.2f, () =>
                    {
                        CommonEffects.LightningStrike(gr);
                    });
                }
            }
        }
    }

    /// <summary>
    /// Looks for up to num targets. Non-null grids with the backplane passive mod come first, in
    /// GridList order, and the method returns as soon as num of them are found. Otherwise the last
    /// treasure tile seen in the scan is used, and occupied grids below it are added walking
    /// downward. With num 1 and no backplane grid, the result is the first occupied grid under the
    /// treasure. The result is empty if neither source yields a grid.
    /// </summary>
    private List<Grid> GetLightningableGrids(int num)
    {
        List<Grid> cGridList = new List<Grid>();
        Grid treasureGrid = null;
        for (int i = 0; i < GridList.Count; i++)
        {
            Grid cGrid = GridList[i];

            if (cGrid.gridData.gridType != GridData.GridType.NULL_GRID && cGrid.gridData.gridPassiveModType == GridData.GridPassiveModType.BACKPLANE_GRID)
            {
                Debug.Log("found" + cGrid.PositionX + ":" + cGrid.PositionY);
                cGridList.Add(cGrid);
                if (cGridList.Count >= num)
                {
                    return cGridList;
                }
            }

            // The treasure check runs for every grid, so treasureGrid ends as the last treasure in
            // GridList order.
            Tile cTile = cGrid.GetTile();
            if (cTile != null && cTile.tileData.tileType == TileData.TileType.TREASURE)
            {
                treasureGrid = cGrid;
            }
        }

        if (treasureGrid != null)
        {
            Grid downGrid = treasureGrid.GetGridInDir(Grid.Direction.BOTTOM);
            while (downGrid != null)
            {
                if (downGrid.GetTile() != null)
                {
                    cGridList.Add(downGrid);
                    if (cGridList.Count >= num)
                    {
                        break;
                    }
                }
                downGrid = downGrid.GetGridInDir(Grid.Direction.BOTTOM);
            }
        }

        return cGridList;
    }

    #endregion

    #region Process Tile

    /// <summary>
    /// The order differs from UpgradeTile: lengthCount 3 is tested before dirCount. For example,
    /// lengthCount 3 with dirCount 2 scores MATCH_3 here, while UpgradeTile turns the same match
    /// into a bomb.
    /// </summary>
    public int GetPointSeed(int lengthCount, int dirCount)
    {
        if (lengthCount >= 4)
            return (int)GameplayController.PointType.MATCH_4;
        else if (lengthCount == 3)
            return (int)GameplayController.PointType.MATCH_3;
        else if (dirCount >= 2)
            return (int)GameplayController.PointType.CROSS_2;
        return (int)GameplayController.PointType.MATCH_2;
    }

    /// <summary>
    /// Clears one tile and fires its special effect unless ignoreEffect is set. Lightning and bomb
    /// gems take value 5, damage their own grid, then activate centered on effectGrid, which may
    /// differ from the tile's grid. Plain tiles and ignored effects only damage the grid. The
    /// tile's grid is then recorded in emptyGrids for the refill phases. A null tile does nothing.
    /// </summary>
    public void ExecuteTile(Tile tile, Grid effectGrid, bool ignoreEffect = false, bool affectNearby = true)
    {
        if (tile == null)
            return;
        Grid cGrid = tile.grid;

        if (!ignoreEffect)
        {
            if (tile.tileData.tileType == TileData.TileType.LIGHTNING_GEM_HORIZONTAL)
            {
                tile.SetValue(5);
                if (cGrid != null)
                {
                    cGrid.Damage(affectNearby);
                }
                if (effectGrid != null)
                {
                    HorizontalLightningGem.Activate(effectGrid);
                }
            }
            else if (tile.tileData.tileType == TileData.TileType.LIGHTNING_GEM_VERTICAL)
            {
                tile.SetValue(5);
                if (cGrid != null)
                {
                    cGrid.Damage(affectNearby);
                }
                if (effectGrid != null)
                {
                    VerticalLightningGem.Activate(effectGrid);
                }
            }
            else if (tile.tileData.tileType == TileData.TileType.BOMB_GEM)
            {
                tile.SetValue(5);
                if (cGrid != null)
                {
                    cGrid.Damage(affectNearby);
                }
                if (effectGrid != null)
                {
                    BombGem.Activate(effectGrid);
                }
            }
            else if (tile.tileData.tileType == TileData.TileType.MAGIC_GEM)
            {
                // Random.Range with ints excludes the upper bound, so the color is drawn from 1 to
                // MaxGemColor - 1; this branch does not damage the grid itself.
                ActiveMagicEffect(tile, (TileData.TileColor)UnityEngine.Random.Range(1, tileManager.MaxGemColor));
            }
            else
            {
                if (cGrid != null)
                {
                    cGrid.Damage(affectNearby);
                }
            }
        }
        else
        {
            if (cGrid != null)
            {
                cGrid.Damage(affectNearby);
            }
        }

        if (cGrid != null && !emptyGrids.Contains(cGrid))
        {
            emptyGrids.Add(cGrid);
        }

    }

    /// <summary>
    /// Builds a four-digit key from both tile types, each zero-padded to two digits, so types 7 and
    /// 3 give "0703". Each mixed pair is listed in both orders and the arguments are swapped where
    /// needed, so each combine handler gets its two tiles in one fixed order whichever tile was
    /// moved. Keys not listed do nothing.
    /// </summary>
    public void ActiveSpecialCombineEffect(Tile tile1, Tile tile2)
    {
        string id = ((int)tile1.tileData.tileType).ToString("00") + ((int)tile2.tileData.tileType).ToString("00");
        if (id.Equals("0707"))
        {
            CombineMagicXMagic.Active(this, tile1, tile2);
        }
        else if (id.Equals("0703") || id.Equals("0704"))
        {
            CombineMagicXLightning.Active(this, tile1, tile2);
        }
        else if (id.Equals("0307") || id.Equals("0407"))
        {
            CombineMagicXLightning.Active(this, tile2, tile1);
        }
        else if (id.Equals("0503") || id.Equals("0504"))
        {
            CombineBombXLightning.Active(this, tile1, tile2);
        }
        else if (id.Equals("0305") || id.Equals("0405"))
        {
            CombineBombXLightning.Active(this, tile2, tile1);
        }
        else if (id.Equals("0705"))
        {
            CombineMagicXBomb.Active(this, tile1, tile2);
        }
        else if (id.Equals("0507"))
        {
            CombineMagicXBomb.Active(this, tile2, tile1);
        }
        else if (id.Equals("0505"))
        {
            CombineBombXBomb.Active(this, tile1, tile2);
        }
        else if (id.Equals("0303") || id.Equals("0404") || id.Equals("0304") || id.Equals("0403"))
        {
            CombineLightningXLightning.Active(this, tile1, tile2);
        }
    }

    public void ActiveMagicEffect(Tile magicTile, TileData.TileColor color)
    {
        CombineMagicXNormal.Active(this, magicTile, color);
    }

    #endregion

    #region Map Manipulate
    /// <summary>
    /// Reference-counted: the screen turns on with every request but turns off only when the count
    /// returns to zero. For example on, on, off leaves the count at 1 and the screen dim.
    /// </summary>
    public void SetDimscreenControl(bool turnOn)
    {
        if (turnOn)
        {
            dimCounter++;
            dimScreen.SetActive(true);
        }
        else
        {
            dimCounter--;
            if (dimCounter == 0)
            {
                dimScreen.SetActive(false);
            }
        }
    }

    public void InitiateLevel()
    {
        tileSpawner.SpawnInitialTiles();
    }

    public float Drop()
    {
        // Only the shrink delay is returned; the delay from SpawnTiles is not used.
        float delay = tileSpawner.ShrinkTiles(Grid.Direction.BOTTOM);
        tileSpawner.SpawnTiles(Grid.Direction.BOTTOM);
        return delay;
    }

    public float Spawn()
    {
        float delay = tileSpawner.SpawnTiles(Grid.Direction.BOTTOM);
        return delay;
    }

    /// <summary>
    /// A diagonal shrink pass runs first, then a straight shrink and a spawn; only the diagonal
    /// pass's time is returned.
    /// </summary>
    public float DropDiagonal()
    {
        float diagonalMoveTime = tileSpawner.ShrinkTiles(Grid.Direction.BOTTOM, true);
        tileSpawner.ShrinkTiles(Grid.Direction.BOTTOM);
        tileSpawner.SpawnTiles(Grid.Direction.BOTTOM);
        return diagonalMoveTime;
    }

    /// <summary>
    /// The input processor's cascade pass runs first, then up to two queued cascading tiles are
    /// executed per call. Moving tiles are skipped and left queued; tiles already clearing are
    /// dropped from the queue. For example [moving A, clearing B, C] skips A, removes B and
    /// executes C, then the second pass finds nothing more unless new tiles arrived.
    /// </summary>
    public bool Cascade()
    {
        bool anyCascaded = false;

        anyCascaded |= gameInputProcessor.ProcessInput(GridList, GameEnum.ProcessType.CASCADE);

        for (int i = 0; i < 2; i++)
        {
            Tile oTile = null;
            for (int j = 0; j < tileManager.cascadingTiles.Count; j++)
            {
                if (tileManager.cascadingTiles[j].isMoving)
                    continue;
                if (tileManager.cascadingTiles[j].isOnClearingProcess)
                {
                    tileManager.cascadingTiles.RemoveAt(j);
                    // Steps the index back after RemoveAt so the element that shifted into slot j
                    // is not skipped.
                    j--;
                    continue;
                }


                oTile = tileManager.cascadingTiles[j];
                break;
            }

            if (oTile != null)
            {
                // Removed before executing so the same tile cannot be picked again in the second
                // pass.
                tileManager.cascadingTiles.Remove(oTile);
                ExecuteTile(oTile, oTile.grid, false, true);
                anyCascaded = true;
            }
        }
        return anyCascaded;
    }

    /// <summary>
    /// Executes every queued gem in one call, then empties the queue; returns true only if the
    /// queue was non-empty.
    /// </summary>
    public bool Execute()
    {
        bool anyCascaded = false;

        if (tileManager.waitingForProcessGems.Count > 0)
        {
            for (int i = 0; i < tileManager.waitingForProcessGems.Count; i++)
            {
                ExecuteTile(tileManager.waitingForProcessGems[i], tileManager.waitingForProcessGems[i].grid, false, true);
            }
            anyCascaded = true;
        }
        tileManager.waitingForProcessGems.Clear();

        return anyCascaded;
    }

    /// <summary>
    /// Puts every activable special tile on the board into cascadingTiles, so later Cascade calls
    /// fire them two per call.
    /// </summary>
    public bool SweepSpecialGem()
    {
        bool anyCascaded = false;

        for (int i = 0; i < GridList.Count; i++)
        {
            Grid cGrid = GridList[i];

            Tile oTile = cGrid.GetTile();

            if (oTile != null && oTile.isSpecialActivable)
            {
                tileManager.cascadingTiles.Add(oTile);
                anyCascaded = true;
            }
        }

        return anyCascaded;
    }

    /// <summary>
    /// End-of-level bonus: remaining time (one shot per 5 s) or remaining moves set how many normal
    /// gems turn into special gems. The first shot fires at 3.0 s and each later one 0.05 s after
    /// the previous. Every shot spends 5 s or 1 move. Returns true whenever limit is above zero.
    /// </summary>
    public bool BonusSpawn()
    {
        bool delayBonus = false;
        int limit = 0;

        if (GameManager.Instance.GetLimitType() == (int)GameManager.LimitTypes.TIME)
        {
            // Integer division truncates, so 23.4 s left gives a limit of 4.
            limit = (int)GameManager.Instance.TimeRemain / 5;
        }
        else
        {
            limit = GameManager.Instance.MoveRemain;
        }

        List<Tile> normalGems = GetElegibleBonusTile(this, limit);

        if (limit > 0)
        {
            delayBonus = true;
            bonusSpawnMessage.gameObject.SetActive(true);
            // The banner scales in over 1 s, holds for 1 s, then shrinks over 0.5 s and is hidden.
            LeanTween.scale(bonusSpawnMessage.gameObject, Vector3.one, 1).setEase(LeanTweenType.easeOutElastic).setOnComplete(() =>
            {
                LeanTween.delayedCall(1, () =>
                {
                    LeanTween.scale(bonusSpawnMessage.gameObject, new Vector3(0,0,1), 0.5f).setEase(LeanTweenType.easeOutExpo)
                    .setOnComplete(() =>
                    {
                        bonusSpawnMessage.gameObject.SetActive(false);
                    });
                });
            });

            float maxTime = 0;
            float additionalDelay = 2.95f;
            for (int i = 0; i < normalGems.Count; i++)
            {
                Tile targetTile = normalGems[i];
                // Tiles that are moving or being cleared are skipped, so fewer shots than the
                // limit may fire.
                if (!targetTile.isMoving && !targetTile.isOnClearingProcess)
                {
                    additionalDelay += 0.05f;
                    float fullDelay = additionalDelay;
                    float noUseDelay = 0;
                    // Only the returned effect time is used, halved as the bullet's flight time;
                    // noUseDelay is discarded.
                    float effTime = CommonEffects.PreConvertingEffect(transform.localScale.x, bonusSpawnPos.transform, targetTile.transform, ref noUseDelay);
                    effTime *= 0.5f;
                    // The tile converts at launch time plus flight time plus 0.3 s. For example, a
                    // first shot with a 0.8 s effect time flies 0.4 s from 3.0 s and converts at
                    // 3.7 s.
                    fullDelay += effTime;

                    Vector3 startPos = bonusSpawnPos.transform.position + new Vector3(0, 0, -1);
                    Vector3 endPos = new Vector3(targetTile.transform.position.x, targetTile.transform.position.y, startPos.z);

                    LeanTween.delayedCall(additionalDelay, () =>
                    {
                        bonusSpawnPos.PlayFromFrame("bonus_time_click", 0);
                        GameManager.Instance.ReduceLimit(GameManager.Instance.GetLimitType() == (int)GameManager.LimitTypes.TIME ? 5 : 1);
                        GameObject bullet = ObjectManager.Instance.GetBundleEffect("bonusBullet");
                        // The pooled bullet is disabled while repositioned, so it is enabled again
                        // already at startPos.
                        bullet.SetActive(false);
                        bullet.transform.position = startPos;
                        bullet.SetActive(true);

                        TrailingBullet bulletTrail = bullet.GetComponent<TrailingBullet>();
                        bulletTrail.SetTrailEmit(true);
                        bulletTrail.SetParticleEmit(true);

                        // The bullet is rotated to the angle of the vector from the target back to
                        // the start, lining it up with its flight path.
                        Vector3 dirForRot = startPos - endPos;
                        float angle = Mathf.Atan2(dirForRot.y, dirForRot.x) * Mathf.Rad2Deg;
                        bullet.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);

                        AudioController.PlaySFX("sfx_throw");
                        LeanTween.move(bullet.gameObject, endPos, effTime).setOnComplete(() =>
                        {
                            bulletTrail.SetSpriteVisible(false);
                            bulletTrail.SetParticleEmit(false);
                            // The bullet is kept one more second before pooling so its trail can
                            // fade, then its sprite is restored for the next use.
                            LeanTween.delayedCall(1, () =>
                            {
                                ObjectManager.Instance.ReturnBundleEffect(bullet);
                                bulletTrail.SetSpriteVisible(true);
                                bulletTrail.SetTrailEmit(false);
                            });
                        });
                    });

                    fullDelay += 0.3f;

                    LeanTween.delayedCall(fullDelay, () =>
                    {
                        // Picks one of the first three special effect types at random, keeping the
                        // tile's color and health, and awards 60 points.
                        targetTile.SetTileProperties(GameConsts.TILE_GROUP_SPECIAL_EFFECT[UnityEngine.Random.Range(0, 3)], targetTile.tileData.tileColor, targetTile.tileData.tileHealth);
                        GameplayController.instance.IncreasePoint(60, targetTile.transform.position, true);

                        AudioController.PlaySFX("sfx_makeprop");
                    });

                    if (fullDelay > maxTime)
                    {
                        maxTime = fullDelay;
                    }
                }
            }

            // Holds the main loop until the last conversion at maxTime has finished, then releases
            // it with a short execution delay.
            GameplayController.instance.gameInterceptorCount++;
            LeanTween.delayedCall(maxTime, () =>
            {
                GameplayController.instance.SetExecutionDelay(0.03f);
                GameplayController.instance.gameInterceptorCount--;
            });
        }
        return delayBonus;
    }

    /// <summary>
    /// Reshuffles the board when no move is left, with the game frozen throughout. Each bottle step
    /// gets the running total as its start time and returns its own length, so the steps play back
    /// to back; HideBottle starts 1 s after the cap opens. A call made while the bottle is still
    /// animating is ignored.
    /// </summary>
    public void NoMoreMove()
    {
        if (noMoreMoveBottle.animating)
            return;
        GameplayController.instance.isGameFreezed = true;
        AudioController.PlaySFX("sfx_noclr");

        float totalDuration = noMoreMoveBottle.ShowBottle(0);
        totalDuration += noMoreMoveBottle.OpenCap(totalDuration);
        totalDuration += noMoreMoveBottle.HideBottle(totalDuration + 1);

        LeanTween.delayedCall(totalDuration, () =>
        {
            List<Grid> normalGems = new List<Grid>();

            // Tiles are collected in the order given by GetIDList for BOTTOM; only tiles that are
            // swappable, droppable and colored are shuffled.
            List<int> ids = MapUtilities.GetIDList(Grid.Direction.BOTTOM);
            for (int i = 0; i < ids.Count; i++)
            {
                Grid cGrid = GridList[ids[i]];
                Tile oTile = cGrid.GetTile();
                if (oTile == null)
                    continue;
                if (oTile.isSwappable && oTile.isDroppable && oTile.isColored)
                {
                    normalGems.Add(cGrid);
                }
            }
            float totalMoveDuration = 0;
            float MoveDelay = 0;
            for (int i = 0; i < normalGems.Count; i++)
            {
                Grid cGrid = normalGems[i];
                Tile oTile = cGrid.GetTile();

                MoveDelay += 0.05f;

                // Tiles go into the bottle 0.05 s apart; the longest single duration decides when
                // the cap closes.
                float cTotalUnitDuration = noMoreMoveBottle.PutTileInBottle(oTile, MoveDelay);
                if (cTotalUnitDuration > totalMoveDuration)
                {
                    totalMoveDuration = cTotalUnitDuration;
                }
            }
            // The tiles are shuffled while the bottle animation plays; the return step later
            // brings them back to their grids.
            tileSpawner.RandomSwapTiles(normalGems);

            totalDuration = totalMoveDuration;
            totalDuration += noMoreMoveBottle.CloseCap(totalDuration);
            totalDuration += noMoreMoveBottle.ActiveSwapping(totalDuration);
            totalDuration += noMoreMoveBottle.OpenCap(totalDuration);
            totalDuration += noMoreMoveBottle.ReturnAllTilesToGrids(totalDuration);
            totalDuration += noMoreMoveBottle.CloseCap(totalDuration);
            
            // After the sequence plus 0.19 s the game unfreezes, waits the reroll delay and
            // cascades again so new matches created by the shuffle are resolved.
            LeanTween.delayedCall(totalDuration + 0.19f, () =>
            {
                GameplayController.instance.SetExecutionDelay(GameConsts.TIME_DELAY_AFTER_REROLLMAP);
                GameplayController.instance.isGameFreezed = false;
                GameplayController.instance.cascadeFlag = true;
            });
        });
    }

    /// <summary>
    /// Freezes the game while the last-try banner scales in over 1 s, holds 1 s and scales out over
    /// 1 s; isGameFreezed clears only when the scale-out finishes. The returned 2 is a fixed value.
    /// </summary>
    public float LastTry()
    {
        AudioController.PlaySFX("sfx_finaltry");
        GameObject message = lastTryMessage.gameObject;
        GameplayController.instance.isGameFreezed = true;
        message.SetActive(true);
        LeanTween.scale(message, Vector3.one, 1).setEase(LeanTweenType.easeOutElastic).setOnComplete(() =>
        {
            LeanTween.delayedCall(1, () =>
            {
                LeanTween.scale(message, new Vector3(0, 0, 1), 1).setEase(LeanTweenType.easeOutExpo).setOnComplete(() =>
                {
                    GameplayController.instance.isGameFreezed = false;
                });
            });
        });
        return 2;
    }

    /// <summary>
    /// Only the time-limit warning plays a sound; no delay is requested.
    /// </summary>
    public float Warning(bool moveLimit)
    {
        if(!moveLimit)AudioController.PlaySFX("sfx_warningtimea");

        return 0;
    }

    public float EndMessage(bool win)
    {
        return 0;
    }

    /// <summary>
    /// Reads grids from the passed controller rather than this one. Collects colored NORMAL_GEM
    /// tiles on grids that are not gem-protected, then removes random entries until at most limit
    /// remain. For example 12 candidates with limit 5 lose 7 at random; a limit of 0 or less gives
    /// an empty list.
    /// </summary>
    public List<Tile> GetElegibleBonusTile(MapController mapController, int limit)
    {
        List<Tile> tiles = new List<Tile>();

        for (int i = 0; i < mapController.GridList.Count; i++)
        {
            Grid cGrid = mapController.GridList[i];

            if (cGrid.isGemProtect)
                continue;

            Tile cTile = cGrid.GetTile();
            if (cTile != null && cTile.isColored && cTile.tileData.tileType == TileData.TileType.NORMAL_GEM)
            {
                tiles.Add(cTile);
            }
        }

        while (tiles.Count > limit)
        {
            tiles.RemoveAt(UnityEngine.Random.Range(0, tiles.Count));
        }
        
        return tiles;
    }
    #endregion

    #region Additional Method

    /// <summary>
    /// Flies a collected object to an objective HUD slot and advances that HUD's progress on
    /// arrival. A slot outside collectionPositions destroys the object at once with no HUD update.
    /// </summary>
    public void MoveObjectToCollectPosition(GameObject obj, int slot, float time = 0.5f, bool updateStep = true)
    {
        if (collectionPositions.Count > slot)
        {
            // The spin repeats forever and stops only when the object is destroyed on arrival.
            LeanTween.rotateAround(obj, Vector3.back, 360, 1f).setRepeat(-1);
            // With the default 0.5 s, the object shrinks to 0.9 over about 0.17 s, then scales to
            // the slot's world scale over 0.33 s.
            LeanTween.scale(obj, Vector3.one * 0.9f, time / 3).setOnComplete(() =>
            {
                LeanTween.scale(obj, collectionPositions[slot].lossyScale, time * 2 / 3);
            });
            // The flight takes time plus up to 0.5 s of random extra, so objects sent together
            // arrive staggered.
            LeanTween.move(obj, collectionPositions[slot].position, time + UnityEngine.Random.Range(0f, 0.5f)).setOnComplete(() =>
            {
                Destroy(obj);
                if (updateStep)
                {
                    // Checks for each concrete HUD type in turn; only the treasure HUD is told
                    // which slot was filled.
                    if (objectiveHUDControl is ObjectiveHUDArcade)
                    {
                        ((ObjectiveHUDArcade)objectiveHUDControl).UpdateStep();
                    }
                    if (objectiveHUDControl is ObjectiveHUDBackplane)
                    {
                        ((ObjectiveHUDBackplane)objectiveHUDControl).UpdateStep();
                    }
                    if (objectiveHUDControl is ObjectiveHUDTreasure)
                    {
                        ((ObjectiveHUDTreasure)objectiveHUDControl).UpdateStep(slot);
                    }
                    if (objectiveHUDControl is ObjectiveHUDGemFormation)
                    {
                        ((ObjectiveHUDGemFormation)objectiveHUDControl).UpdateStep();
                    }
                }
            });
        }
        else
        {
            Destroy(obj);
        }
    }
    #endregion

    /// <summary>
    /// Nudges each hint tile a fifth of the way toward the other grid and ping-pongs it there and
    /// back every 0.4 s without end. The tween handles are stored so HideHelp can stop them. An
    /// empty help grid simply gets no tween.
    /// </summary>
    public void ShowHelp()
    {
        Tile h1Tile = helpGrid1.GetTile();
        Tile h2Tile = helpGrid2.GetTile();
        if (h1Tile != null)
        {
            float xDir = (helpGrid2.transform.position.x - h1Tile.transform.position.x) / 5;
            float yDir = (helpGrid2.transform.position.y - h1Tile.transform.position.y) / 5;


            helpAction1 = LeanTween.move(h1Tile.gameObject, new Vector3(h1Tile.transform.position.x + xDir, h1Tile.transform.position.y + yDir, h1Tile.transform.position.z), 0.4f).setLoopPingPong().setRepeat(-1);
        }

        if (h2Tile != null)
        {
            float xDir = (helpGrid1.transform.position.x - h2Tile.transform.position.x) / 5;
            float yDir = (helpGrid1.transform.position.y - h2Tile.transform.position.y) / 5;
            helpAction2 = LeanTween.move(h2Tile.gameObject, new Vector3(h2Tile.transform.position.x + xDir, h2Tile.transform.position.y + yDir, h2Tile.transform.position.z), 0.4f).setLoopPingPong().setRepeat(-1);
        }
    }

    /// <summary>
    /// Cancels each running hint and moves its tile back to its grid center over 0.1 s; nulling the
    /// handle makes a second call do nothing.
    /// </summary>
    public void HideHelp()
    {
        if (helpAction1 != null)
        {
            helpAction1.cancel();
            helpAction1 = null;

            helpGrid1.MoveTileToCenter(0.1f, Tile.MoveFinishType.NO_ACTION);
        }

        if (helpAction2 != null)
        {
            helpAction2.cancel();
            helpAction2 = null;

            helpGrid2.MoveTileToCenter(0.1f, Tile.MoveFinishType.NO_ACTION);
        }
    }

    public void SetHelpGrid(Grid g1, Grid g2)
    {
        helpGrid1 = g1;
        helpGrid2 = g2;
    }

    public void ShowGridSelector(Grid g)
    {
        // Keeps the grid's x and y and offsets z by SELECTOR_LOCAL_Z so the selector draws at a
        // fixed depth relative to the grid.
        gridSelector.position = new Vector3(g.transform.position.x, g.transform.position.y, g.transform.position.z + GameConsts.SELECTOR_LOCAL_Z);
        gridSelector.gameObject.SetActive(true);
    }

    public void HideGridSelector()
    {
        gridSelector.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns null outside the map. For example, with MAP_HEIGHT of 9 the grid at (2, 3) is
    /// GridList[21].
    /// </summary>
    public Grid GetGridAtXY(int x, int y)
    {
        if (x < 0 || x > GameConsts.MAP_WIDTH - 1)
        {
            return null;
        }

        if (y < 0 || y > GameConsts.MAP_HEIGHT - 1)
        {
            return null;
        }

        return GridList[x * GameConsts.MAP_HEIGHT + y];
    }
}
