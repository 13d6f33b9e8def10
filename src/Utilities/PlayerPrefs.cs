namespace Utilities {
    /// <summary>
    /// Saved booleans on top of the engine's PlayerPrefs, kept as the ints 0 and 1.
    /// </summary>
    public static class PlayerPrefs {
        public static bool GetBool(string key, bool defaultValue) {
            return UnityEngine.PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
        }

        public static void SetBool(string key, bool value) {
            UnityEngine.PlayerPrefs.SetInt(key, value ? 1 : 0);
        }

        /// <summary>
        /// Writes the saved values to disk.
        /// </summary>
        public static void Flush() {
            UnityEngine.PlayerPrefs.Save();
        }
    }
}
