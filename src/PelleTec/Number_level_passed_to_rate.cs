/*
 * Marked serializable yet empty, so an instance carries no fields or data.
 */
namespace PelleTec {
    [System.Serializable]
    public class Number_level_passed_to_rate
    {
    }
}
