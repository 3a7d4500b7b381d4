/*
 * Drives the world map scene: on Start it slides two clouds out, syncs the music and sound buttons
 * to the saved volumes and shows the total star count. Level dialog open and close events move the
 * clouds in and out and hide or show the star indicator and back button. They also set
 * dialogIsShowing, which Update reads to decide whether Escape leaves for the main menu or is
 * forwarded as a physical back press. The toggle handlers switch an audio category between 0 and 1
 * and save the value in GameData.
 */
using UnityEngine;

public class WorldMapController : MonoBehaviour {
	public GameObject backgroundMap;
	public GameObject cloud1;
	public GameObject cloud2;
	public GameObject backButton;
	public GameObject soundButton;
	public GameObject musicButton;
	public GameObject starIndicator;
	public GameObject totalStarsText;
	/// <summary>
	/// Kept in step by OnDialogOpen and OnDialogClose; Update uses it to route Escape.
	/// </summary>
	[HideInInspector] public bool dialogIsShowing;

	private GameObject chapterPrefab;
	private GameObject levelPrefab;
	private GameObject dialog;
	private Vector3 chapterScreenPos;
	
	private void Start() {
		IntroAnimation();
		// Only the off states are set here; a button keeps its scene sprite when its saved volume
		// is nonzero.
		if (GameData.Instance.musicVolume == 0f) {
			musicButton.GetComponent<tk2dSprite>().spriteId = musicButton.GetComponent<tk2dSprite>().GetSpriteIdByName("music-off-button");
		}
		if (GameData.Instance.soundVolume == 0f) {
			soundButton.GetComponent<tk2dSprite>().spriteId = soundButton.GetComponent<tk2dSprite>().GetSpriteIdByName("sound-off-button");
		}
		totalStarsText.GetComponent<tk2dTextMesh>().text = GameData.Instance.star.ToString();
		totalStarsText.GetComponent<tk2dTextMesh>().Commit();
	}
	
	private void OnEnable() {
		EventsManager.onLevelDialogOpenE += OnDialogOpen;
		EventsManager.onLevelDialogCloseE += OnDialogClose;
	}

	private void OnDisable() {
		EventsManager.onLevelDialogOpenE -= OnDialogOpen;
		EventsManager.onLevelDialogCloseE -= OnDialogClose;
	}

	private void OnDialogOpen() {
		dialogIsShowing = true;
		starIndicator.SetActiveRecursively(false);
		backButton.active = false;
		iTween.MoveTo(cloud1, iTween.Hash("x", 0f, "time", 2f, "easetype", "easeOutExpo"));
		iTween.MoveTo(cloud2, iTween.Hash("x", 0f, "time", 2f, "easetype", "easeOutExpo"));
	}

	private void OnDialogClose() {
		dialogIsShowing = false;
		starIndicator.SetActiveRecursively(true);
		ShowBackButton();
		iTween.MoveTo(cloud1, iTween.Hash("x", -475f, "delay", 1f, "time", 2f, "easetype", "easeOutExpo"));
		// Only cloud2's tween carries the oncomplete callback, and both tweens share a 1 second
		// delay and a 2 second time, so DriftCloud starts once, about 3 seconds after the close.
		iTween.MoveTo(cloud2, iTween.Hash("x", 500f, "delay", 1f, "time", 2f, "easetype", "easeOutExpo", "oncomplete", "DriftCloud", "oncompletetarget", gameObject));
	}
	
	private void IntroAnimation() {
		AudioController.Play("cloud_swoosh");
		iTween.MoveTo(cloud1, iTween.Hash("x", -475f, "delay", 1f, "time", 2f, "easetype", "easeOutExpo"));
		iTween.MoveTo(cloud2, iTween.Hash("x", 500f, "delay", 1f, "time", 2f, "easetype", "easeOutExpo", "oncomplete", "DriftCloud", "oncompletetarget", gameObject));
	}

	private void DriftCloud() {
		// Each loop ping-pongs from wherever its cloud sits when DriftCloud runs, normally -475
		// and 500; for example, cloud1 sways between x -475 and -530 over 10 seconds per leg.
		iTween.MoveTo(cloud1, iTween.Hash("x", -530f, "time", 10f, "easetype", "linear", "looptype", "pingpong"));
		iTween.MoveTo(cloud2, iTween.Hash("x", 460f, "time", 15f, "easetype", "linear", "looptype", "pingpong"));
	}
	
	private void ShowBackButton() {
		// Starts nearly invisible so the 0.1 second tween grows it to full size in x and y; z
		// stays at 0.01.
		backButton.transform.localScale = new Vector3(.01f, .01f, .01f);
		backButton.active = true;
		iTween.ScaleTo(backButton, iTween.Hash("x", 1f, "y", 1f, "time", .1f, "easetype", "linear"));
	}

	private void OnBackPressed() {
		AudioController.Play("button_back");
		Application.LoadLevel("RCMainMenu");
	}
	
	private void Update() {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (!dialogIsShowing) {
				AudioController.Play("button_back");
				Application.LoadLevel("RCMainMenu");
			} else {
				// With a dialog open, Escape does not leave the scene; the press is forwarded
				// through EventsManager instead.
				EventsManager.OnPhysicalBackPress();
			}
		}
	}

	private void OnToggleMusic() {
		AudioController.Play("button_select");
		float volume;
		// The current category volume, not GameData, decides the direction: any value above 0
		// turns music off, otherwise it becomes 1, and the result is saved through SaveVolume.
		if (AudioController.GetCategoryVolume("Music") > 0f) {
			volume = 0f;
			musicButton.GetComponent<tk2dSprite>().spriteId = musicButton.GetComponent<tk2dSprite>().GetSpriteIdByName("music-off-button");
		} else {
			volume = 1f;
			musicButton.GetComponent<tk2dSprite>().spriteId = musicButton.GetComponent<tk2dSprite>().GetSpriteIdByName("music-on-button");
		}
		AudioController.SetCategoryVolume("Music", volume);
		GameData.Instance.musicVolume = volume;
		GameData.Instance.SaveVolume();
	}

	private void OnToggleSound() {
		AudioController.Play("button_select");
		float volume;
		// Same toggle as OnToggleMusic, applied to the Sound category.
		if (AudioController.GetCategoryVolume("Sound") > 0f) {
			volume = 0f;
			soundButton.GetComponent<tk2dSprite>().spriteId = soundButton.GetComponent<tk2dSprite>().GetSpriteIdByName("sound-off-button");
		} else {
			volume = 1f;
			soundButton.GetComponent<tk2dSprite>().spriteId = soundButton.GetComponent<tk2dSprite>().GetSpriteIdByName("sound-on-button");
		}
		AudioController.SetCategoryVolume("Sound", volume);
		GameData.Instance.soundVolume = volume;
		GameData.Instance.SaveVolume();
	}
}
