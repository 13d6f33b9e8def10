/*
 * Turns pointer presses and drags on grid cells into tile swaps. A BEGIN press selects a swappable
 * cell, or tries to swap with the cell already selected; a MOVE drag onto another cell tries the
 * same swap. mapConditionChecker first decides whether the pair may swap, then whether the swap is
 * executable. An executable swap exchanges the tiles and, after SWAP_DURATION, hands both grids to
 * the input processor as a SWAP; otherwise a provisional swap is animated and undone unless the
 * objectives accept it. selectedGrid is the only state kept between calls, and
 * mapController.isSwapping makes swap attempts return early.
 */
using UnityEngine;
using System.Collections.Generic;

public class InputControlMatch3 : IGameInputControl
{
    private MapController mapController;
    private IGameInputProcessor inputProcessor;

    /// <summary>
    /// Cell picked by an earlier press, or null when nothing is selected; it is cleared after every
    /// accepted pair and by DisposeInput.
    /// </summary>
    private Grid selectedGrid;

    public InputControlMatch3(MapController mapControl)
    {
        this.mapController = mapControl;
        this.inputProcessor = mapControl.gameInputProcessor;
        selectedGrid = null;
    }


    #region implemented abstract members of IGameInputControl
    /// <summary>
    /// Drops the selection and hides the selector, so the next BEGIN press starts a new selection.
    /// </summary>
    public void DisposeInput ()
    {
        selectedGrid = null;
        mapController.HideGridSelector();
    }

    public void UpdateInput (Vector2 pos, GameObject obj, GameEnum.InputState inState)
    {
        // With no selection, the pressed cell is offered to TrySelectGrid; with a selection, a
        // pair that CheckSwappable accepts is swapped, and the selection ends either way.
        if (inState == GameEnum.InputState.BEGIN) {
            Grid gridCell = obj.GetComponent<Grid> ();
            if (gridCell != null) {
                if(selectedGrid != null) {
                    // Input during a running swap is ignored and the current selection is kept.
                    if(mapController.isSwapping) {
                        return;
                    }
                    if (mapController.mapConditionChecker.CheckSwappable(selectedGrid, gridCell)) {
                        if(mapController.mapConditionChecker.CheckSwapExecutable(selectedGrid, gridCell)) {
                            SwapTiles(selectedGrid, gridCell);
                        }else{
                            FakeSwapTiles(selectedGrid, gridCell);
                        }
                        selectedGrid = null;
                        mapController.HideHelp();
                        mapController.HideGridSelector();
                    } else {
                        // A pair that cannot swap moves the selection to the pressed cell, or
                        // clears it if that cell is not selectable.
                        TrySelectGrid(gridCell);
                    }
                } else {
                    TrySelectGrid(gridCell);
                }
            }
        } else if (inState == GameEnum.InputState.MOVE) {
            // During a drag, only reaching a cell other than the selected one acts, and a rejected
            // pair leaves the selection intact so the drag can go on to another cell.
            Grid gridCell = obj.GetComponent<Grid> ();
            if (gridCell != null) {
                if (selectedGrid != gridCell && selectedGrid != null) {
                    if(mapController.isSwapping) {
                        return;
                    }
                    if (mapController.mapConditionChecker.CheckSwappable(selectedGrid, gridCell)) {
                        if(mapController.mapConditionChecker.CheckSwapExecutable(selectedGrid, gridCell)) {
                            SwapTiles(selectedGrid, gridCell);
                        }else{
                            FakeSwapTiles(selectedGrid, gridCell);
                        }
                        selectedGrid = null;
                        mapController.HideHelp();
                        mapController.HideGridSelector();
                    }
                }
            }
        }
    }
    #endregion
    // ==============================================================================
    // Actual Actions
    private void TrySelectGrid(Grid g)
    {
        // A cell is selectable only if its grid allows gem swapping and it holds a swappable tile
        // that is neither moving nor being cleared; any other press also cancels an earlier
        // selection.
        if (g.isInsideGemSwappable && g.GetTile() != null && g.GetTile().isSwappable && !g.GetTile().isMoving && !g.GetTile().isOnClearingProcess) {
            selectedGrid = g;
            mapController.ShowGridSelector(g);
        } else {
            selectedGrid = null;
            mapController.HideGridSelector();
        }
    }

    /// <summary>
    /// Exchanges the two tiles (an empty side leaves the other cell empty) and animates both to
    /// their new cell centres.
    /// </summary>
    private void SwapTiles(Grid grid1, Grid grid2)
    {
        Tile tile1 = grid1.GetTile();
        Tile tile2 = grid2.GetTile();
        grid1.SetTile(null);
        grid2.SetTile(null);
        if (tile1 != null) {
            grid2.SetTile(tile1);
        }
        if (tile2 != null) {
            grid1.SetTile(tile2);
        }
        grid1.MoveTileToCenter(GameConsts.SWAP_DURATION, Tile.MoveFinishType.SWAP);
        grid2.MoveTileToCenter(GameConsts.SWAP_DURATION, Tile.MoveFinishType.SWAP);
        // Order matters: ProcessSwap reads grids[0] as the selected cell and grids[1] as the
        // target.
        List<Grid> swappedGrids = new List<Grid>();
        swappedGrids.Add(grid1);
        swappedGrids.Add(grid2);
        // Matching is deferred until the swap animation has run for SWAP_DURATION.
        LeanTween.delayedCall(GameConsts.SWAP_DURATION, () => {
            GameplayController.instance.UpdateObjectives(false); // Node Objective Update
            mapController.StartProcessingPhase(true);
            inputProcessor.ProcessInput(swappedGrids, GameEnum.ProcessType.SWAP);
        });
    }

    /// <summary>
    /// Shows the same exchange without calling the match processor, and sets isSwapping so further
    /// swap attempts return early until it ends.
    /// </summary>
    private void FakeSwapTiles(Grid grid1, Grid grid2)
    {
        Tile tile1 = grid1.GetTile();
        Tile tile2 = grid2.GetTile();
        grid1.SetTile(null);
        grid2.SetTile(null);
        if (tile1 != null) {
            grid2.SetTile(tile1);
            grid2.MoveTileToCenter(GameConsts.SWAP_DURATION, Tile.MoveFinishType.SWAP);
        }
        if (tile2 != null) {
            grid1.SetTile(tile2);
            grid1.MoveTileToCenter(GameConsts.SWAP_DURATION, Tile.MoveFinishType.SWAP);
        }

        mapController.isSwapping = true;
        LeanTween.delayedCall(GameConsts.SWAP_DURATION, () => {
            // UpdateObjectives(true) decides the outcome: true keeps the swap and sets the execute
            // and drop flags with a delay of SWAP_DURATION.
            if (GameplayController.instance.UpdateObjectives(true)) {
                mapController.StartProcessingPhase(true);
                GameplayController.instance.executeFlag = true;
                GameplayController.instance.dropFlag = true;
                GameplayController.instance.SetExecutionDelay(GameConsts.SWAP_DURATION);
                mapController.isSwapping = false;
            } else {
                AudioController.PlaySFX("sfx_unswap");
                // tile1 and tile2 still hold the tiles captured before the exchange, so putting
                // them back into grid1 and grid2 undoes it.
                grid1.SetTile(null);
                grid2.SetTile(null);
                if (tile1 != null) {
                    grid1.SetTile(tile1);
                    grid1.MoveTileToCenter(GameConsts.SWAP_DURATION, Tile.MoveFinishType.SWAP);
                }
                if (tile2 != null) {
                    grid2.SetTile(tile2);
                    grid2.MoveTileToCenter(GameConsts.SWAP_DURATION, Tile.MoveFinishType.SWAP);
                }

                // isSwapping is cleared only after the return animation, two SWAP_DURATIONs after
                // the swap began.
                LeanTween.delayedCall(GameConsts.SWAP_DURATION, () => {
                    mapController.isSwapping = false;
                });
            }
        });
    }

}
