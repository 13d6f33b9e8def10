/// <summary>
/// Answers questions about the board: whether any move is left, whether a grid is in a match, and
/// whether two grids may swap.
/// </summary>
public interface IMapConditionChecker
{
    bool CheckAvailableMove();
    bool CheckHitInGrid(Grid grid);
    bool CheckSwappable(Grid grid1, Grid grid2);
    bool CheckSwapExecutable(Grid grid1, Grid grid2);
}
