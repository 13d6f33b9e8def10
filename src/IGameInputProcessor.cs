using System.Collections.Generic;

/// <summary>
/// Looks for matches in the given grids after a swap or a cascade. Returns true when something
/// was matched.
/// </summary>
public interface IGameInputProcessor
{
    bool ProcessInput(List<Grid> grids, GameEnum.ProcessType processType = GameEnum.ProcessType.NONE);
}
