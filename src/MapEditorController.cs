/*
 * Runs a touch-driven level editor for a grid map. Awake installs a MapEditorInputControl as the
 * touch handler's receiver and clears the editor, and Update then pumps touch input each frame.
 * Touched grids come back through SelectGrid, which routes each one by the MapController that owns
 * it. A tap on the main map applies the item selected in MapEditorUI for the current editing
 * layer, while a tap on the collectable or formation map toggles that grid's miscData flag. Saving
 * rebuilds currentMapData from the grids and UI fields and serializes it under a mode/world/level
 * path, and loading reads the same path back into the grids and UI.
 */
using UnityEngine;

public class MapEditorController : MonoBehaviour
{
    public MapController mapController;
    public MapController gemFormationMap;
    public MapController collectableColMap;
    public TouchInputHandler touchInputHandler;
    public MapEditorUI mapEditorUI;

    /// <summary>
    /// Shared state between GenerateMapData, SaveMapData and LoadMapData. It must already reference
    /// an object before GenerateMapData runs, because that method resets it in place rather than
    /// creating a new one.
    /// </summary>
    public MapData currentMapData;

    void Awake()
    {
        // The receiver must be set before Update calls UpdateUserInput, or touches would not be
        // routed back to SelectGrid.
        touchInputHandler.inputReceiver = new MapEditorInputControl(this);
        // ResetMapEditor walks GridList on the map controllers and the UI maps, so those lists
        // must already be filled when this Awake runs.
        ResetMapEditor();
    }

    void Update()
    {
        touchInputHandler.UpdateUserInput();
    }

    public void GenerateMapData()
    {
        // After the reset, GridTypeMap and PredefinedGems are written by index, so each must hold
        // at least GridList.Count entries. ObjectiveList gets one entry appended per call.
        currentMapData.ResetMapData();

        // Set Settings
        currentMapData.GameSetting = mapEditorUI.GetMapSettingArray();

        // Map form
        for (int i = 0; i < mapController.GridList.Count; i++)
        {
            // Grid i is stored at index i, and LoadEditorFromMapData reads index i back into grid
            // i, so the order of GridList fixes the saved layout.
            currentMapData.GridTypeMap[i] = mapController.GridList[i].gridData;
            currentMapData.PredefinedGems[i] = mapController.GridList[i].GetTile().tileData;
        }

        // Subobjectives
        currentMapData.ObjectiveList.Add(mapEditorUI.GetSubObjective());
    }

    public void SaveMapData()
    {
        // Any exception, including one from GenerateMapData, is only logged and the save is
        // dropped. currentMapData may then be left partly rebuilt.
        try
        {
            GenerateMapData();
            // The directory key is mode, world and level, the same key LoadMapData uses.
            // Unparsable world or level text becomes 0, so such maps share the 0 slot.
            MapSerializer.SerializeMapData(
                MapSerializer.GetMapDir(
                mapEditorUI.GetGameMode(),
                mapEditorUI.GetWorldID(),
                mapEditorUI.GetLevelID()),
                currentMapData);
        }
        catch (System.Exception e)
        {
            Debug.LogError("Map not saved: " + e.Message);
        }
    }

    public void LoadMapData()
    {
        // Resetting first leaves every field that LoadEditorFromMapData does not touch at its
        // default, for example the treasure fields when a gem-ordering map is loaded.
        ResetMapEditor();

        // Unlike SaveMapData there is no catch here. If deserializing throws, the exception
        // reaches the caller after the editor has already been cleared.
        currentMapData = MapSerializer.DeSerializeObject(
            MapSerializer.GetMapDir(
            mapEditorUI.GetGameMode(),
            mapEditorUI.GetWorldID(),
            mapEditorUI.GetLevelID()));

        LoadEditorFromMapData(currentMapData);
    }

    // Clear everything
    private void ResetMapEditor()
    {
        ResetMapController();
        ResetOtherDataFields();
    }

    private void ResetMapController()
    {
        // The blank state is whatever freshly constructed GridData and TileData hold. Those
        // defaults are pushed into every main-map grid.
        GridData _gridData = new GridData();
        TileData _tileData = new TileData();

        for (int i = 0; i < mapController.GridList.Count; i++)
        {
            mapController.GridList[i].SetGridType(_gridData.gridType);
            mapController.GridList[i].SetGridMod(_gridData.gridModType, _gridData.gridModData);
            mapController.GridList[i].SetGridPassiveMod(_gridData.gridPassiveModType, _gridData.gridPassiveModData);
            mapController.GridList[i].GetTile().SetTileProperties(_tileData.tileType, _tileData.tileColor, _tileData.tileHealth);
        }
    }

    private void ResetOtherDataFields()
    {
        // Star requirement
        for (int i = 0; i < 3; i++)
        {
            // Three star thresholds, matching the three fields GetStarRequire reads.
            mapEditorUI.StarConfigure[i].Text = "0";
        }

        // Moves Setting
        mapEditorUI.limitSelector.SelectedIndex = 0;
        // Limit type index 0 with a count of 0.
        mapEditorUI.textLimitCount.Text = "0";

        // Max gem type
        mapEditorUI.textMaxGemType.Text = "6";

        // ObjectiveType: Set to None
        mapEditorUI.objectiveTypeSelector.SelectedIndex = 0;
        // Collectable layer
        for (int i = 0; i < GameConsts.MAP_WIDTH; i++)
        {
            // Clears the first MAP_WIDTH cells of the UI's collectable map, a reference separate
            // from this controller's collectableColMap field, and shows the plain sprite.
            Grid _grid = mapEditorUI.collectableColMap.GridList[i];
            _grid.miscData = 0;
            if (_grid.miscData == 0)
            {
                _grid.mainRender.SetSprite("BaseGrid");
            }
            else
            {
                _grid.mainRender.SetSprite("BaseGridLightened");
            }
        }
        // One count field per treasure type, matching the counts GetTreasureDataArray writes
        // first.
        for (int i = 0; i < GameConsts.TREASURE_TYPES; i++)
        {
            mapEditorUI.textTreasures[i].Text = "0";
        }

        // GemFormation layer
        mapEditorUI.textFormationCount.Text = "0";
        // Twenty-five cells form the 5x5 formation grid addressed as x*5+y in
        // LoadEditorFromMapData.
        for (int i = 0; i < 25; i++)
        {
            Grid _grid = mapEditorUI.gemFormationMap.GridList[i];
            _grid.miscData = 0;
            if (_grid.miscData == 0)
            {
                _grid.mainRender.SetSprite("BaseGrid");
            }
            else
            {
                _grid.mainRender.SetSprite("BaseGridLightened");
            }
        }
    }

    // Position from others
    public void SelectGrid(Grid grid)
    {
        // Ownership is tested in the order main map, collectable map, formation map. A grid in
        // none of the lists is ignored. Each Contains is a linear scan.
        if (mapController.GridList.Contains(grid))
        {
            SelectMapGrid(grid);
        }
        else if (collectableColMap.GridList.Contains(grid))
        {
            SelectCollectorGrid(grid);
        }
        else if (gemFormationMap.GridList.Contains(grid))
        {
            SelectGemFormationGrid(grid);
        }
    }

    // When select the map layer
    private void SelectMapGrid(Grid grid)
    {
        // Map Form layer
        if (mapEditorUI.GetEdittingLayer() == 0)
        {
            // Layer 0 is map form, 1 obstacles and 2 gems. The ID comes from selectedItemImage,
            // which ResetItemList and SelectItemInList set. Any other layer index does nothing.
            SetMapFormItem(grid, mapEditorUI.selectedItemImage.ID);
        }
        // Obstacle layer
        else if (mapEditorUI.GetEdittingLayer() == 1)
        {
            SetObstacleItem(grid, mapEditorUI.selectedItemImage.ID);
        }
        // Gem layer
        else if (mapEditorUI.GetEdittingLayer() == 2)
        {
            SetGemItem(grid, mapEditorUI.selectedItemImage.ID);
        }
    }

    private void SetMapFormItem(Grid grid, int id)
    {
        // Id 0 removes the cell but leaves its tile data alone. Id 1 restores a normal cell and
        // resets its tile to NOT_REAL, RED, health 0. Other ids are ignored.
        switch (id)
        {
            case 0:
                grid.SetGridType(GridData.GridType.NULL_GRID);
                break;
            case 1:
                grid.SetGridType(GridData.GridType.NORMAL_GRID);
                grid.GetTile().SetTileProperties(TileData.TileType.NOT_REAL, TileData.TileColor.RED, 0);
                break;
            default:
                break;
        }
    }

    private void SetObstacleItem(Grid grid, int id)
    {
        // Backplane goes through the passive setter, and frost and lock go through the active one,
        // so placing a backplane never touches a frost or lock and the reverse. Id 0 and unknown
        // ids clear both.
        switch (id)
        {
            case 0:
                grid.SetGridMod(GridData.GridModType.NO_GRIDMOD, 0);
                grid.SetGridPassiveMod(GridData.GridPassiveModType.NO_PASSIVE_GRIDMOD, 0);
                break;
            case 1:
            case 2:
            case 3:
                // Ids 1–3 pass straight through as the backplane level.
                grid.SetGridPassiveMod(GridData.GridPassiveModType.BACKPLANE_GRID, id);
                break;
            case 4:
            case 5:
            case 6:
                // Frost levels 1–3, for example id 5 gives level 2.
                grid.SetGridMod(GridData.GridModType.FROSTED_GRID, id - 3);
                break;
            case 7:
            case 8:
                // Lock levels 1–2, for example id 8 gives level 2.
                grid.SetGridMod(GridData.GridModType.LOCKED_GRID, id - 6);
                break;
            default:
                grid.SetGridMod(GridData.GridModType.NO_GRIDMOD, 0);
                grid.SetGridPassiveMod(GridData.GridPassiveModType.NO_PASSIVE_GRIDMOD, 0);
                break;
        }
    }

    private void SetGemItem(Grid grid, int id)
    {
        Tile _tile = grid.GetTile();

        switch (id)
        {
            // REMOVE!
            case 0:
                // Id 0 hides the tile and its enhancement and writes the same NOT_REAL, RED, 0
                // values SetMapFormItem uses.
                _tile.SetTileActive(false);
                _tile.SetTileEnhanceActive(false);
                _tile.SetTileProperties(TileData.TileType.NOT_REAL, TileData.TileColor.RED, 0);
                break;
            // BASIC GEMS
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:
                // Ids 1–6 are cast directly to TileColor, so those enum values must be the six gem
                // colours. A colourless tile becomes a normal gem. A coloured tile keeps its type
                // and health and only changes colour, so a bomb gem recoloured with id 3 stays a
                // bomb.
                _tile.SetTileActive(true);
                if (_tile.tileData.tileColor == TileData.TileColor.NONE)
                {
                    _tile.SetTileProperties(TileData.TileType.NORMAL_GEM, (TileData.TileColor)id, 0);
                }
                else
                {
                    _tile.SetTileProperties(_tile.tileData.tileType, (TileData.TileColor)id, _tile.tileData.tileHealth);
                }
                break;
            // SUPERPOWER GEMS
            case 7:
                _tile.SetTileProperties(TileData.TileType.MAGIC_GEM, TileData.TileColor.NONE, 0);
                break;
            // OBSTACLES
            case 8:
            case 9:
            case 10:
                // Stone health is id - 7, so ids 8 to 10 give health 1 to 3.
                _tile.SetTileProperties(TileData.TileType.STONE, TileData.TileColor.NONE, id - 7);
                break;
            case 11:
                _tile.SetTileProperties(TileData.TileType.MUD, TileData.TileColor.NONE, 0);
                break;
            case 12:
                // Monsters always start at the full health constant.
                _tile.SetTileProperties(TileData.TileType.MONSTER, TileData.TileColor.NONE, GameConsts.MAX_MONSTER_HEALTH);
                break;
            case 13:
            case 14:
            case 15:
                // Treasure reuses the colour field as its kind: id - 12 gives values 1 to 3.
                _tile.SetTileProperties(TileData.TileType.TREASURE, (TileData.TileColor)(id - 12), 0);
                break;
            case 16:
                // Ids 16–19 act as toggles. The first tap turns the tile into the special type and
                // keeps its colour. Tapping the same id again reverts it to NORMAL_GEM. Health is
                // reset to 0 either way.
                if (_tile.tileData.tileType != TileData.TileType.TIME_GEM)
                {
                    _tile.SetTileProperties(TileData.TileType.TIME_GEM, _tile.tileData.tileColor, 0);
                }
                else
                {
                    _tile.SetTileProperties(TileData.TileType.NORMAL_GEM, _tile.tileData.tileColor, 0);
                }
                break;
            case 17:
                if (_tile.tileData.tileType != TileData.TileType.BOMB_GEM)
                {
                    _tile.SetTileProperties(TileData.TileType.BOMB_GEM, _tile.tileData.tileColor, 0);
                }
                else
                {
                    _tile.SetTileProperties(TileData.TileType.NORMAL_GEM, _tile.tileData.tileColor, 0);
                }
                break;
            case 18:
                if (_tile.tileData.tileType != TileData.TileType.LIGHTNING_GEM_VERTICAL)
                {
                    _tile.SetTileProperties(TileData.TileType.LIGHTNING_GEM_VERTICAL, _tile.tileData.tileColor, 0);
                }
                else
                {
                    _tile.SetTileProperties(TileData.TileType.NORMAL_GEM, _tile.tileData.tileColor, 0);
                }
                break;
            case 19:
                if (_tile.tileData.tileType != TileData.TileType.LIGHTNING_GEM_HORIZONTAL)
                {
                    _tile.SetTileProperties(TileData.TileType.LIGHTNING_GEM_HORIZONTAL, _tile.tileData.tileColor, 0);
                }
                else
                {
                    _tile.SetTileProperties(TileData.TileType.NORMAL_GEM, _tile.tileData.tileColor, 0);
                }
                break;
            case 20:
            case 21:
            case 22:
            case 23:
            case 24:
            case 25:
            case 26:
            case 27:
            case 28:
                if (_tile.tileData.tileType != TileData.TileType.ICE_BOMB_GEM)
                {
                    // The countdown is id - 19, so 20 gives 1 and 28 gives 9. Any id in 20–28 on
                    // an existing ice bomb reverts it to a normal gem, so tapping 25 on a
                    // countdown-3 bomb clears it instead of changing it to 6.
                    _tile.SetTileProperties(TileData.TileType.ICE_BOMB_GEM, _tile.tileData.tileColor, id - 19);
                }
                else
                {
                    _tile.SetTileProperties(TileData.TileType.NORMAL_GEM, _tile.tileData.tileColor, 0);
                }
                break;
            case 29:
                // Marks a slot that starts without a gem, again using RED and health 0.
                _tile.SetTileProperties(TileData.TileType.NO_INIT_GEM_SLOT, TileData.TileColor.RED, 0);
                break;
            default:
                // Unknown ids only hide the tile and leave its data unchanged.
                _tile.SetTileActive(false);
                _tile.SetTileEnhanceActive(false);
                break;
        }
    }

    // When select the collector layer
    private void SelectCollectorGrid(Grid grid)
    {
        // Each tap flips the flag between 0 and 1. GetTreasureDataArray later saves it as that
        // column's collect flag.
        grid.miscData = (grid.miscData == 0) ? 1 : 0;

        if (grid.miscData == 0)
        {
            grid.mainRender.SetSprite("BaseGrid");
        }
        else
        {
            grid.mainRender.SetSprite("BaseGridLightened");
        }
    }

    // When select the gem formation layer
    private void SelectGemFormationGrid(Grid grid)
    {
        // Same toggle, read by GetGemFormationArray to emit the cell's coordinates.
        grid.miscData = (grid.miscData == 0) ? 1 : 0;

        if (grid.miscData == 0)
        {
            grid.mainRender.SetSprite("BaseGrid");
        }
        else
        {
            grid.mainRender.SetSprite("BaseGridLightened");
        }
    }

    // Load from mapdata
    public void LoadEditorFromMapData(MapData data)
    {
        // data.GridTypeMap and data.PredefinedGems must each hold at least GridList.Count entries,
        // indexed in the same grid order GenerateMapData wrote.
        for (int i = 0; i < mapController.GridList.Count; i++)
        {
            GridData _gridData = data.GridTypeMap[i];
            mapController.GridList[i].SetGridType(_gridData.gridType);
            mapController.GridList[i].SetGridMod(_gridData.gridModType, _gridData.gridModData);
            mapController.GridList[i].SetGridPassiveMod(_gridData.gridPassiveModType, _gridData.gridPassiveModData);

            TileData _tileData = data.PredefinedGems[i];
            mapController.GridList[i].GetTile().SetTileProperties(_tileData.tileType, _tileData.tileColor, _tileData.tileHealth);
        }

        // Star requirement
        for (int i = 0; i < 3; i++)
        {
            // Star thresholds come from the same three indices that GetStarRequire writes.
            mapEditorUI.StarConfigure[i].Text = data.GetStarRequire(i).ToString();
        }

        // Moves Setting
        mapEditorUI.limitSelector.SelectedIndex = data.GetLimitType();
        mapEditorUI.textLimitCount.Text = data.GetLimitCount().ToString();

        // Max gem type
        mapEditorUI.textMaxGemType.Text = data.GetMaxGemType().ToString();

        // Arguments
        if (mapEditorUI.GetGameMode() == (int)GameManager.GameModes.NORMAL)
        {
            // This assumes the selector's indices equal the ObjectiveType values, the same pairing
            // GetSubObjective uses in the other direction.
            mapEditorUI.objectiveTypeSelector.SelectedIndex = (int)data.GetSubObjectiveType();
            switch (data.GetSubObjectiveType())
            {
                case Objective.ObjectiveType.OT_BackplaneDestroy:
                    {
                        // Do nothing
                        break;
                    }
                case Objective.ObjectiveType.OT_TreasureCollect:
                    {
                        // Collect layer
                        for (int i = 0; i < GameConsts.MAP_WIDTH; i++)
                        {
                            // The arguments hold TREASURE_TYPES counts first and then one flag per
                            // column, as GetTreasureDataArray writes them, so column i's flag sits
                            // at i + TREASURE_TYPES.
                            Grid _grid = mapEditorUI.collectableColMap.GridList[i];
                            _grid.miscData = data.GetSubObjectiveArguments()[i + GameConsts.TREASURE_TYPES];
                            if (_grid.miscData == 0)
                            {
                                _grid.mainRender.SetSprite("BaseGrid");
                            }
                            else
                            {
                                _grid.mainRender.SetSprite("BaseGridLightened");
                            }
                        }

                        for (int i = 0; i < GameConsts.TREASURE_TYPES; i++)
                        {
                            mapEditorUI.textTreasures[i].Text = data.GetSubObjectiveArguments()[i].ToString();
                        }
                        break;
                    }
                
                case Objective.ObjectiveType.OT_GemOrdering:
                    {
                        // Argument 0 is the formation count, and the rest are x,y pairs.
                        mapEditorUI.textFormationCount.Text = data.GetSubObjectiveArguments()[0].ToString();

                        // GemFormation layer
                        for (int i = 0; i < 25; i++)
                        {
                            Grid _grid = mapEditorUI.gemFormationMap.GridList[i];
                            _grid.miscData = 0;
                        }

                        // Each pair marks one cell at x*5+y, so the pair (2,3) lights cell 13.
                        for (int i = 1; i < data.GetSubObjectiveArguments().Count; i += 2)
                        {
                            int _index = (data.GetSubObjectiveArguments()[i] * 5 + data.GetSubObjectiveArguments()[i + 1]);
                            Grid _grid = mapEditorUI.gemFormationMap.GridList[_index];
                            _grid.miscData = 1;
                        }

                        // Sprites are repainted only after all flags are set, so every cell shows
                        // its final state.
                        for (int i = 0; i < 25; i++)
                        {
                            Grid _grid = mapEditorUI.gemFormationMap.GridList[i];

                            if (_grid.miscData == 0)
                            {
                                _grid.mainRender.SetSprite("BaseGrid");
                            }
                            else
                            {
                                _grid.mainRender.SetSprite("BaseGridLightened");
                            }
                        }
                        break;
                    }
            }
        }
    }
}
