/*
 * Forwards UI button presses to the gameplay controller and its map controller: map reset and
 * reload, spawning and shrinking tiles, a cascade pass, a no-more-move check and pausing. Each
 * handler reads gameplayController at call time, so that field must be set first.
 */
using UnityEngine;

public class GameplayUIController : MonoBehaviour {
    public GameplayController gameplayController;

    public void Button_ResetMap() {
        // The map is reset before the initial tiles are spawned, so new tiles land on a cleared
        // map.
        gameplayController.mapController.ResetMapState(false, true);
        gameplayController.mapController.tileSpawner.SpawnInitialTiles();
    }

    public void Button_SpawnGem(int dir) {
        // The int parameter is cast straight to Grid.Direction, so the button must pass a value
        // that exists in that enum.
        gameplayController.mapController.tileSpawner.SpawnTiles((Grid.Direction)dir);
    }

    public void Button_ShrinkGem(bool diagonal) {
        gameplayController.mapController.tileSpawner.ShrinkTiles(Grid.Direction.BOTTOM, diagonal);
    }

    public void Button_LoadMap() {
        MadLevelManager.MadLevel.ReloadCurrentAsync();
    }

    public void Button_Cascade() {
        gameplayController.mapController.gameInputProcessor.ProcessInput(gameplayController.mapController.GridList, GameEnum.ProcessType.CASCADE);
    }

    public void Button_Pause() {
        // Pausing is refused once the game has ended; otherwise the game is paused before the
        // pause popup is shown.
        if (!gameplayController.isGameEnded) {
            gameplayController.Pause(true);
            GameMessageManager.Instance.ShowPopup(GameMessageManager.Instance.popupPause, false);
        }
    }

    public void Button_NoMoreMove() {
        gameplayController.mapController.NoMoreMove();
    }
}
