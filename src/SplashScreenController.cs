/*
 * Runs once when the scene starts. It animates the logo, sets the app version before running the
 * version check, then loads the chosen player index, the saved game and the volume settings
 * through GameData. Finally it applies the loaded music and sound volumes to the audio categories.
 */
using UnityEngine;

public class SplashScreenController : MonoBehaviour {
    public GameObject logo;

    private void OnStartGame()
    {
        Application.LoadLevel("RCMainMenu");
    }

	// Use this for initialization
	void Start () {
        // Moves the logo to y = 150 and back in an endless ping-pong loop with a circular
        // ease-out, each leg taking 0.5 seconds.
        iTween.MoveTo(logo, iTween.Hash("y", 150f, "time", 0.5f, "easetype", "easeoutcirc", "looptype", "pingpong"));

        SingletonMonoBehaviour<GameData>.Instance.appVersion = "1.6.8";
        SingletonMonoBehaviour<GameData>.Instance.CheckVersionAndPerformTransfer();

        SingletonMonoBehaviour<GameData>.Instance.LoadChosenPlayerIndex();
        Debug.Log("Splash Screen Player Index : " + SingletonMonoBehaviour<GameData>.Instance.PlayerIndex);
        SingletonMonoBehaviour<GameData>.Instance.LoadGame();

        SingletonMonoBehaviour<GameData>.Instance.LoadVolume();
        AudioController.SetCategoryVolume("Music", SingletonMonoBehaviour<GameData>.Instance.musicVolume);
        AudioController.SetCategoryVolume("Sound", SingletonMonoBehaviour<GameData>.Instance.soundVolume);
	}
}
