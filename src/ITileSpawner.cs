using System.Collections.Generic;

/// <summary>
/// Fills the board and lets tiles fall. SpawnTiles and ShrinkTiles return how long their
/// animation takes.
/// </summary>
public interface ITileSpawner {
    void SpawnInitialTiles();
    float SpawnTiles(Grid.Direction direction);
    float ShrinkTiles(Grid.Direction direction, bool diagonalDrop = false);
    void RandomSwapTiles(List<Grid> swappableGrids);
}
