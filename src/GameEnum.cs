/// <summary>
/// Nested enums: a touch's phase, and the board step a match check follows.
/// </summary>
public class GameEnum
{
    public enum InputState
    {
        BEGIN,
        END,
        MOVE,
        CANCEL,
        DOWN,
    }

    public enum ProcessType
    {
        NONE,
        SWAP,
        CASCADE,
    }
}
