/*
 * Shows the icon for one editor item ID, chosen by the editing layer currently selected in
 * MapEditorUI. The stored ID is what SelectItemInList passes on to the selected-item image. Each
 * ID range picks the sprite for the same item that MapEditorController applies to a grid for that
 * ID, so the two switches have to stay aligned when items are added.
 */
using UnityEngine;

public class MapEditorItem : MonoBehaviour
{
    public tk2dSprite render;
    public MapEditorUI mapEditorUI;

    /// <summary>
    /// Stays -1 until OnReloadContent assigns it.
    /// </summary>
    public int ID = -1;

    public void OnReloadContent(int id)
    {
        ID = id;
        // Layers outside 0–2 still store the ID but leave the sprite unchanged.
        if (mapEditorUI.GetEdittingLayer() == 0)
        {
            SetMapFormItem(id);
        }
        else if (mapEditorUI.GetEdittingLayer() == 1)
        {
            SetObstacleItem(id);
        }
        else if (mapEditorUI.GetEdittingLayer() == 2)
        {
            SetGemItem(id);
        }
    }

    private void SetMapFormItem(int id)
    {
        switch (id)
        {
            case 0:
                // ID 0 is the delete or clear item in every layer.
                render.SetSprite("Delete");
                break;
            case 1:
                render.SetSprite("Add");
                break;
            default:
                render.SetSprite("BaseGrid");
                break;
        }
    }

    private void SetObstacleItem(int id)
    {
        switch (id)
        {
            case 0:
                render.SetSprite("Delete");
                break;
            case 1:
            case 2:
            case 3:
                // For example, id 2 shows "Backplane2".
                render.SetSprite("Backplane" + id);
                break;
            case 4:
            case 5:
            case 6:
                // The frost level id - 3 is appended, matching the level the controller sets.
                render.SetSprite("Frosted" + (id - 3));
                break;
            case 7:
            case 8:
                // The lock level id - 6 is appended, so 7 and 8 give "Lock1" and "Lock2".
                render.SetSprite("Lock" + (id - 6));
                break;
            default:
                render.SetSprite("BaseGrid");
                break;
        }
    }

    private void SetGemItem(int id)
    {
        switch (id)
        {
            case 0:
                render.SetSprite("Delete");
                break;
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:
                render.SetSprite("Gem" + id);
                break;

            case 7:
                render.SetSprite("MagicGem");
                break;

            case 8:
            case 9:
            case 10:
                // The stone health id - 7 is appended, so ids 8 to 10 give "Stone1" to "Stone3".
                render.SetSprite("Stone" + (id - 7));
                break;

            case 11:
                render.SetSprite("Mud");
                break;

            case 12:
                render.SetSprite("Monster");
                break;

            case 13:
            case 14:
            case 15:
                // This name includes a space, so id 13 shows "Treasure 1".
                render.SetSprite("Treasure " + (id - 12));
                break;

            case 16:
                render.SetSprite("Clock");
                break;

            case 17:
                render.SetSprite("Bomb");
                break;

            case 18:
                render.SetSprite("Lightning Col");
                break;

            case 19:
                render.SetSprite("Lightning Row");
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
                // For example, id 20 shows "IceBombCountDown1 - Editor", matching countdown 1.
                render.SetSprite("IceBombCountDown" + (id - 19) + " - Editor");
                break;
            case 29:
                render.SetSprite("NoInitialGem");
                break;
            default:
                render.SetSprite("BaseGrid");
                break;
        }
    }
}
