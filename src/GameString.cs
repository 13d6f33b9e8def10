/*
 * Fixed display text and storage key names. GameIDs holds placeholder identifiers.
 */
using UnityEngine;

public static class GameStrings
{
    public const string GameTitle = "No Chain";
    /// <summary>
    /// These two arrays are paired by index, four entries each, so an entry added or reordered in
    /// one must match the other.
    /// </summary>
    public static readonly string[] ObjectiveStrings = new string[]{"Backplane",
                                                                "Treasure",
                                                                "Gem Formation",
                                                                "Arcade"};
    public static readonly string[] ObjectiveDescriptionStrings = new string[]{"Eliminate all backplanes",
                                                                "Collect all treasure",
                                                                "Create gem form",
                                                                "Collect the Arcade Star"};

    /// <summary>
    /// The trailing and leading spaces let a count be placed between this text and one of the two
    /// endings below.
    /// </summary>
    public const string LimitText = "Complete goals in ";
    public const string LimitTimeString = " seconds.";
    public const string LimitMoveString = " moves.";

    /// <summary>
    /// Key names for stored values; renaming one means previously stored values are no longer found
    /// under it.
    /// </summary>
    public const string KEY_HISCORE = "HiScore";
    public const string KEY_STAR = "star_";
    public const string KEY_FAILED_COUNT = "failed_count";
    #region OPTION_SETTING
    public const string KEY_SFX_MUTE = "sfx_mute";
    public const string KEY_BGM_MUTE = "bgm_mute";
    #endregion
}

public static class GameIDs
{
    public static string HOLDER_STRING = "PLACE_HOLDER";
    public class Achievements
    {
        public const string ANAME = "PLACEHOLDER";
    }
}
