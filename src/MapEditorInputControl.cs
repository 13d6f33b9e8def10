/*
 * Turns raw touch events into grid selections for the editor. BEGIN selects the touched Grid, MOVE
 * selects each new Grid a drag enters, and END forgets the stroke. LastTouchedGrids keeps a grid
 * from being applied twice in one stroke, which matters because taps on the collectable and
 * formation maps toggle their flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapEditorInputControl : IGameInputControl
{
    MapEditorController mapEditorController;
    List<Grid> LastTouchedGrids;

    public MapEditorInputControl(MapEditorController mEC)
    {
        this.mapEditorController = mEC;
        LastTouchedGrids = new List<Grid>();
    }

    public void DisposeInput()
    {
        // Nothing to do here.
    }

    public void UpdateInput(Vector2 pos, GameObject obj, GameEnum.InputState inState)
    {
        switch (inState)
        {
            case GameEnum.InputState.END:
                {
                    LastTouchedGrids.Clear();
                    break;
                }

            case GameEnum.InputState.BEGIN:
                {
                    Grid grid = obj.GetComponent<Grid>();
                    if (grid != null)
                    {
                        mapEditorController.SelectGrid(grid);
                        LastTouchedGrids.Add(grid);
                    }
                    break;
                }

            case GameEnum.InputState.MOVE:
                {
                    Grid grid = obj.GetComponent<Grid>();
                    // Without this check, hovering over one cell during a drag would flip its flag
                    // back and forth.
                    if (grid != null && !LastTouchedGrids.Contains(grid))
                    {
                        mapEditorController.SelectGrid(grid);
                        LastTouchedGrids.Add(grid);
                    }
                    break;
                }
        }
    }

    public void ProcessInput()
    {

    }
}
