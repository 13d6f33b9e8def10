/*
 * Keeps one bootstrap object alive across scene loads. The first copy initialises LeanTween and
 * restores the saved mute settings, and any later copy destroys itself. Saved preferences are
 * flushed on quit and after each level load.
 */
using UnityEngine;

public class Bootstraping : MonoBehaviour {
    public static Bootstraping Instance;

    private void Awake() {
        if (Instance == null) {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            LeanTween.init(1024);
            LoadAudioConfig();
            if(!Application.bundleIdentifier.Equals("com.example.gemgame")) {
                // The app closes at once when its bundle identifier differs from the one above.
                Application.Quit();
            }
        } else  {
            DestroyImmediate(gameObject);
        }
    }

    private void LoadAudioConfig() {
        AudioController.ToggleSFXMute(Utilities.PlayerPrefs.GetBool("sfx_mute", false));
        AudioController.ToggleBGMMute(Utilities.PlayerPrefs.GetBool("bgm_mute", false));
    }

    private void OnApplicationQuit() {
        Utilities.PlayerPrefs.Flush();
    }

    private void OnLevelWasLoaded(int level) {
        Utilities.PlayerPrefs.Flush();
    }
}
