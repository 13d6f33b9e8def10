/// <summary>
/// The goal counter shown in the HUD and in the goal popup.
/// </summary>
public interface IObjectiveHUD {
    void UpdateDisplay(bool inGoalPopup = false);
}
