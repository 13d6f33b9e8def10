/*
 * Holds the level editor's widgets and turns their text and toggle state into integers and lists
 * for MapData. It also handles the editor's UI callbacks. Numeric fields fall back to a default
 * when their text does not parse. GetMapSettingArray and GetSubObjective package the settings and
 * the objective, and the objective arguments come from the flags the controller toggles on the
 * collectable and formation maps. ResetItemList and SelectItemInList keep the item palette and the
 * selected item image in step with the chosen layer.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapEditorUI : MonoBehaviour
{
    /// <summary>
    /// Item counts per layer match the controller's ID ranges: 0–1, 0–8 and 0–29.
    /// </summary>
    private const int ITEM_NUM_MAP_FORM = 2;
    private const int ITEM_NUM_OBSTACLE = 9;
    private const int ITEM_NUM_GEM = 30;

    public MapEditorController mapEditorController;

    // Level information
    public tk2dUITextInput textWorld;
    public tk2dUITextInput textLevel;
    public tk2dUIToggleButtonGroup modeSelector;
    public tk2dUIToggleButtonGroup limitSelector;
    public tk2dUITextInput textLimitCount;
    public tk2dUITextInput[] StarConfigure;
    public tk2dUITextInput textMaxGemType;

    // Map Items list
    public QuickDynamicList usableItemList;
    public MapEditorItem selectedItemImage;

    // Collectable Grid Maps
    public MapController gemFormationMap;
    public MapController collectableColMap;

    // Subobjective fields
    public List<tk2dUITextInput> textTreasures;
    public tk2dUITextInput textFormationCount;
	public GameObject panelTreasure;
    public GameObject panelGemFormation;
    public tk2dUIToggleButtonGroup layerSelector;
    public tk2dUIToggleButtonGroup objectiveTypeSelector;

    public int GetWorldID()
    {
        int id = 0;
        // TryParse leaves 0 on failure, so empty or non-numeric text gives world 0.
        int.TryParse(textWorld.Text, out id);
        return id;
    }

    public int GetLevelID()
    {
        int id = 0;
        int.TryParse(textLevel.Text, out id);
        return id;
    }

    public int GetGameMode()
    {
        return modeSelector.SelectedIndex;
    }

    public int[] GetStarRequire()
    {
        int[] starRequires = new int[3];
        for (int i = 0; i < 3; i++)
        {
            int star = 0;
            int.TryParse(StarConfigure[i].Text, out star);
            starRequires[i] = star;
        }
        return starRequires;
    }

    public int GetLimitType()
    {
        return limitSelector.SelectedIndex;
    }

    public int GetLimitCount()
    {
        int cnt = 0;
        int.TryParse(textLimitCount.Text, out cnt);
        return cnt;
    }

    public int GetMaxGemType()
    {
        int max = 6;
        // TryParse writes 0 on failure, so the default of 6 has to be set again here.
        if (!int.TryParse(textMaxGemType.Text, out max))
        {
            max = 6;
        }
        return max;
    }

    // Game Setting
    public List<int> GetMapSettingArray()
    {
        // Always seven entries in this order: mode, limit type, limit count, max gem type and
        // three star thresholds. Anything that reads GameSetting depends on this order.
        List<int> setting = new List<int>();

        // Map Type: 0 - Normal. 1 - Arcade
        setting.Add(GetGameMode());

        // Limitation Setting: 0 - No Limit. 1 - Limited
        // 2 Time limit + 1 move limit: Arcade mode
        setting.Add(GetLimitType());
        // If limited, limit count
        setting.Add(GetLimitCount());

        // Max game type: 4 or 5 or 6
        setting.Add(GetMaxGemType());

        // Star configuration: 3 indicies in order
        // Win + stars = Star 1 + Star 2 + Star 3
        int[] starRequire = GetStarRequire();
        for (int i = 0; i < 3; i++)
        {
            setting.Add(starRequire[i]);
        }

        return setting;
    }



    // Choose subobjective type
    public int GetObjectiveType()
    {
        return objectiveTypeSelector.SelectedIndex;
    }

    public Objective GetSubObjective()
    {
        Objective subobjData = new Objective();
        // Arcade mode gets only the arcade type. In normal mode, an objective index outside 0–2
        // returns an Objective with no type or arguments set.
        if (GetGameMode() == (int)GameManager.GameModes.NORMAL)
        {
            if (GetObjectiveType() == 0)
            {
                subobjData.SetObjectiveType(Objective.ObjectiveType.OT_BackplaneDestroy);
            }
            else if (GetObjectiveType() == 1)
            {
                subobjData.SetObjectiveType(Objective.ObjectiveType.OT_TreasureCollect);
                subobjData.SetObjectiveArguments(GetTreasureDataArray());
            }
            else if (GetObjectiveType() == 2)
            {
                subobjData.SetObjectiveType(Objective.ObjectiveType.OT_GemOrdering);
                subobjData.SetObjectiveArguments(GetGemFormationArray());
            }
        }
        else
        {
            subobjData.SetObjectiveType(Objective.ObjectiveType.OT_Arcade);
        }
        return subobjData;
    }

    // Collecting Request for level: Treasure + Collectable
    public List<int> GetGemFormationArray()
    {
        List<int> data = new List<int>();

        int rRemains = 0;
        int.TryParse(textFormationCount.Text, out rRemains);
        // A count of zero, a negative count or unparsable text is stored as 1.
        if (rRemains <= 0) // Infinite
            rRemains = 1;

        data.Add(rRemains);

        // Each flagged cell adds its PositionX and PositionY, so the list is the count followed by
        // x,y pairs. LoadEditorFromMapData turns each pair back into a cell index with x*5+y.
        for (int i = 0; i < gemFormationMap.GridList.Count; i++)
        {
            if (gemFormationMap.GridList[i].miscData == 1)
            {
                data.Add(gemFormationMap.GridList[i].PositionX);
                data.Add(gemFormationMap.GridList[i].PositionY);
            }
        }

        return data;
    }

    public List<int> GetTreasureDataArray()
    {

        List<int> data = new List<int>();

        // A missing or null field is stored as 0, so the list always starts with exactly
        // TREASURE_TYPES counts before the column flags.
        for (int i = 0; i < GameConsts.TREASURE_TYPES; i++)
        {
			if (i >= textTreasures.Count)
			{
				data.Add(0);
			}
			else if (textTreasures[i] == null)
			{
				data.Add (0);
			}
			else
			{
				int rRemains = 0;
				int.TryParse(textTreasures[i].Text, out rRemains);
				data.Add(rRemains);
			}
        }

        for (int i = 0; i < collectableColMap.GridList.Count; i++)
        {
            // One 0/1 flag per collectable grid, in grid order.
            data.Add(collectableColMap.GridList[i].miscData);
        }

        return data;
    }

    // Map layer selector
    public int GetEdittingLayer()
    {
        return layerSelector.SelectedIndex;
    }

    // Event callbacks

    public void SelectObjectiveType()
    {
        // Index 0 hides both panels. Any index outside 0–2 leaves the panels as they were.
        if (GetObjectiveType() == 0)
		{
			panelTreasure.SetActive(false);
            panelGemFormation.SetActive(false);
		}
		else if (GetObjectiveType() == 1)
        {
            panelTreasure.SetActive(true);
            panelGemFormation.SetActive(false);
        }
        else if (GetObjectiveType() == 2)
        {
            panelTreasure.SetActive(false);
            panelGemFormation.SetActive(true);
        }
    }

    // When select a layer
    public void ResetItemList()
    {
        if (GetEdittingLayer() == 0)
        {
            // The list is set to zero and then to the layer's item count, so its length matches
            // the range of IDs that layer accepts.
            usableItemList.SetItemCount(0);
            usableItemList.SetItemCount(ITEM_NUM_MAP_FORM);
        }
        else if (GetEdittingLayer() == 1)
        {
            usableItemList.SetItemCount(0);
            usableItemList.SetItemCount(ITEM_NUM_OBSTACLE);
        }
        else if (GetEdittingLayer() == 2)
        {
            usableItemList.SetItemCount(0);
            usableItemList.SetItemCount(ITEM_NUM_GEM);
        }

        // The selected item falls back to ID 0, which clears in every layer, so a layer switch
        // never leaves an ID from the previous layer selected.
        selectedItemImage.OnReloadContent(0);
    }

    public void SelectItemInList(tk2dUIItem sender)
    {
        MapEditorItem item = sender.GetComponent<MapEditorItem>();
        // The selection copies the tapped entry's ID, which the controller then applies on every
        // grid tap.
        selectedItemImage.OnReloadContent(item.ID);
    }
}
