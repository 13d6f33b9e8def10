using UnityEngine;

/// <summary>
/// Receives touch input from TouchInputHandler: the touch position, the object under it and the
/// touch phase.
/// </summary>
public interface IGameInputControl
{
    void UpdateInput(Vector2 pos, GameObject obj, GameEnum.InputState inState);
}
