/*
 * Picks background music from the loaded scene's name each time this object is enabled. Menu-type
 * scenes share one track, gameplay and competition scenes use the track for the current chapter,
 * and the loading screen stops music. After that, the saved music and sound volumes are applied.
 */
using UnityEngine;

public class MusicController : MonoBehaviour
{
	void OnEnable()
	{
		string scene = Application.loadedLevelName;
		PlayMusic(scene);
	}

	void PlayMusic(string scene)
	{
		switch(scene)
		{
			case "RCSplashScreen":
				CheckAndPlayMusic("main_menu");
			break;
			case "RCMainMenu":
				CheckAndPlayMusic("main_menu");
			break;
			case "RCWorldMap":
			CheckAndPlayMusic("main_menu");
			break;
			case "RCEnding":
				CheckAndPlayMusic("main_menu");
			break;
			case "RCGame":
				// Chapter index n plays "chapter_<n+1>", except chapter 5, which reuses
				// "chapter_2".
				if (SingletonMonoBehaviour<LevelData>.Instance.chapter == 5)
				{
					CheckAndPlayMusic("chapter_2");
				}
				else
				{
					CheckAndPlayMusic("chapter_" + (SingletonMonoBehaviour<LevelData>.Instance.chapter + 1));
				}
			break;
			case "RCCompetition":
				CheckAndPlayMusic("chapter_" + (SingletonMonoBehaviour<LevelData>.Instance.chapter + 1));
			break;
			case "RCDishes":
				CheckAndPlayMusic("dishes_song");
			break;
			case "RCLoadingScreen":
				AudioController.StopMusic();
			break;
		}
		AudioController.SetCategoryVolume("Music", SingletonMonoBehaviour<GameData>.Instance.musicVolume);
		AudioController.SetCategoryVolume("Sound", SingletonMonoBehaviour<GameData>.Instance.soundVolume);
	}

	void CheckAndPlayMusic(string music)
	{
		// A track that is already playing is left alone, so moving between scenes with the same
		// music does not restart it. The music volume is raised to 1 just before playing, then set
		// back to the saved level.
		if (!AudioController.IsPlaying(music))
		{
			AudioController.SetCategoryVolume("Music", 1f);
			AudioController.PlayMusic(music);
			AudioController.SetCategoryVolume("Music", SingletonMonoBehaviour<GameData>.Instance.musicVolume);
		}
	}
}
