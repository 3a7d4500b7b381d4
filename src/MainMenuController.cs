/*
 * Runs the main menu scene by sliding one menu panel with iTween to show its pages and tracking
 * the current page in selectedPage, where 0 is the main page, 1 character selection, 2 photo book,
 * 3 recipe book, 4 credits and 5 profiles. Most handlers do nothing while premiumShopIsShowing or
 * popupIsShowing is set, so a shop or popup blocks the menu beneath it. Popups are built from a
 * prefab and filled by EventsManager.OnNotification with a map from button label to action name,
 * and that action name comes back through OnNotificationAction. Update maps Escape to the same
 * paths and also decays the windmill spin. The chosen character is kept in mainCharGender until
 * PerformNewGame writes it into GameData and loads the next scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainMenuController : MonoBehaviour 
{
	/// <summary>
	/// 1 means the boy is chosen and 2 the girl; each select handler acts only when the other
	/// character is chosen, so tapping the current one does nothing.
	/// </summary>
	private int selectedChar;
	
	public GameObject menuPanel;
	public GameObject backButton;
	public GameObject goButton;
	public GameObject musicButton;
	public GameObject soundButton;
	public GameObject continueButton;
	public GameObject exitButton;
	public GameObject profileButton;
	
	public GameObject rotatingLight;
	public GameObject antenna;
	public GameObject windmill;
	public GameObject boyChar;
	public GameObject girlChar;
	public GameObject boyCharColor;
	public GameObject girlCharColor;
	public GameObject charImage;
	public GameObject arrow;
	public GameObject nameText;
	
	/// <summary>
	/// Set by OnPremium and cleared only by the shop-close event, so it stays true for as long as
	/// the shop is open.
	/// </summary>
	public bool premiumShopIsShowing = false;
	/// <summary>
	/// Set whenever a popup is created and cleared by the two close actions in
	/// OnNotificationAction.
	/// </summary>
	public bool popupIsShowing = false;
	
	[HideInInspector] public int selectedPage;
	/// <summary>
	/// Degrees added to the windmill's z rotation every frame; each press adds 10 and Update bleeds
	/// it back toward 0.
	/// </summary>
	[HideInInspector] public Vector3 rotateAmount;
	/// <summary>
	/// The credits, photo book and recipe book screens are parented to menuPanel and destroyed in
	/// OnBackComplete once the slide back ends; popupScreen is destroyed by the close actions.
	/// </summary>
	private GameObject creditsScreen;
	private GameObject photobookScreen;
	private GameObject recipebookScreen;
	private GameObject profileScreen;
	private GameObject popupScreen;
	
	/// <summary>
	/// Either "boy" or "girl"; it is reported to analytics and copied into GameData.charGender when
	/// a new game starts.
	/// </summary>
	private string mainCharGender = "boy";
	
	void Start()
	{
		// Back at the menu any competition run is over, so the next day is a normal one.
		SingletonMonoBehaviour<LevelData>.Instance.isCompetition = false;
		
		// A first-time player has no saved game, so the Continue button is hidden.
		if (SingletonMonoBehaviour<GameData>.Instance.isPlayingFirstTime)
		{
			continueButton.SetActiveRecursively(false);
		}
		
		if (!SingletonMonoBehaviour<GameData>.Instance.hasRemovedAds)
		{
			SingletonMonoBehaviour<AdsManager>.Instance.DisplayAds();
		}
		
		// The boy starts selected, matching the name text and mainCharGender set below.
		selectedChar = 1;
		// iTween RotateBy counts whole turns, so the light makes one full turn every 30 seconds,
		// looping forever at constant speed.
		iTween.RotateBy(rotatingLight, iTween.Hash("z", 1f, "time", 30f, "looptype", "loop", "easetype", "linear"));
		
		rotateAmount = new Vector3(0, 0, 0);
		
		// Only the muted case swaps a sprite here; otherwise the button keeps the sprite it
		// already shows.
		if (SingletonMonoBehaviour<GameData>.Instance.musicVolume == 0f)
		{
			musicButton.GetComponent<tk2dSprite>().spriteId = musicButton.GetComponent<tk2dSprite>().GetSpriteIdByName("music-off-button");
		}
		
		if (SingletonMonoBehaviour<GameData>.Instance.soundVolume == 0f)
		{
			soundButton.GetComponent<tk2dSprite>().spriteId = soundButton.GetComponent<tk2dSprite>().GetSpriteIdByName("sound-off-button");
		}
		
		// Character Name setup
		nameText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("mainBoyName").Replace("\\n", "\n");
		// tk2dTextMesh shows a new text only after Commit rebuilds its mesh.
		nameText.GetComponent<tk2dTextMesh>().Commit();
		
		mainCharGender = "boy";
		
		SetProfileText();
	}
	
	void OnEnable()
	{
		// The events are static, so each subscription is removed in OnDisable; otherwise a
		// destroyed menu would still be called after a scene change.
		EventsManager.onPremiumShopCloseE += OnPremiumDialogClose;
		EventsManager.onNotificationActionE += OnNotificationAction;
		EventsManager.onChooseProfileE += OnChooseProfile;
		EventsManager.onPostNotificationE += OnReceivePostNotification;
	}
	
	void OnDisable()
	{
		EventsManager.onPremiumShopCloseE -= OnPremiumDialogClose;
		EventsManager.onNotificationActionE -= OnNotificationAction;
		EventsManager.onChooseProfileE -= OnChooseProfile;
		EventsManager.onPostNotificationE -= OnReceivePostNotification;
	}
	
	/// <summary>
	/// Restores the exit button that OnPremium hid.
	/// </summary>
	void OnPremiumDialogClose()
	{
		premiumShopIsShowing = false;
		exitButton.SetActiveRecursively(true);
	}
	
	/// <summary>
	/// actionName is one of the values from the maps passed to OnNotification in this class; any
	/// other name is ignored.
	/// </summary>
	void OnNotificationAction(string actionName)
	{
		switch (actionName)
		{
		// Cancel on the new-game warning brings back the buttons OnStartGame hid, with Go only if
		// the character page is still showing.
		case "closePopupMainMenu":
			{
				Destroy(popupScreen);
				popupIsShowing = false;
				backButton.SetActiveRecursively(true);
				if (selectedPage == 1)
				{
					goButton.SetActiveRecursively(true);
				}
				break;
			}
			
		// Closes the popup without touching any buttons; used by the quit prompt and the
		// post-result popups.
		case "closePopupQuitGame":
			{
				Destroy(popupScreen);
				popupIsShowing = false;
				break;
			}
			
		case "newGame":
			{
				PerformNewGame();
				break;
			}
			
		case "quitGame":
			{
				// Progress is saved first because either branch leaves the game.
				SingletonMonoBehaviour<GameData>.Instance.SaveProgress();
				if (!SingletonMonoBehaviour<GameData>.Instance.hasRemovedAds)
				{
					ExchangerPluginAndroid.ShowFinishScreen(false, false);
				}
				else
				{
					Application.Quit();
				}
				break;
			}
		}
	}
	
	void Update()
	{
		// On Android the back key arrives as Escape; it closes the shop first, then a popup, then
		// leaves a sub page or, on the main page, asks to quit.
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			if (premiumShopIsShowing)
			{
				EventsManager.OnPhysicalBackPress();
			}
			else if (popupIsShowing && !premiumShopIsShowing)
			{
				// Away from the main page the close must also restore the back and Go buttons,
				// which closePopupMainMenu does.
				if (selectedPage != 0)
				{
					OnNotificationAction("closePopupMainMenu");
				}
				else
				{
					OnNotificationAction("closePopupQuitGame");
				}
			}
			else if (!popupIsShowing && !premiumShopIsShowing)
			{
				if (selectedPage != 0)
				{
					OnBackButtonPress();
				}
				else
				{
					OnExitGame();
				}
			}
		}
		
		// The spin slows more gently as it nears 0. One press from rest gives 10, which drops 0.1
		// per frame to below 5 in about 50 frames, then 0.01 per frame for about 500 more frames
		// before being clamped to 0.
		if (rotateAmount.z < 0)
		{
			rotateAmount.z = 0;
		}
		else if (rotateAmount.z < 5)
		{
			rotateAmount.z -= 0.01f;
		}
		else if (rotateAmount.z < 30)
		{
			rotateAmount.z -= 0.1f;
		}
		else if (rotateAmount.z < 45)
		{
			rotateAmount.z -= 0.2f;
		}
		else
		{
			// Any speed of 45 or more is capped, so pressing faster than that holds the top speed.
			rotateAmount.z = 45;
			rotateAmount.z -= 0.3f;
		}
		windmill.transform.Rotate(rotateAmount);
	}
	
	/// <summary>
	/// The character card slides out to x 700 in 0.2 s, ChangeChar swaps its sprite at the end, and
	/// a second tween starting 0.5 s later slides it back to x 280 and then calls EnableButtons.
	/// </summary>
	void OnSelectBoy()
	{
		if (selectedChar == 2)
		{
			AudioController.Play("button_select");
			selectedChar = 1;
			boyCharColor.active = true;
			iTween.ScaleTo(boyChar, iTween.Hash("x", 1.0f, "y", 1.0f));
			girlCharColor.active = false;
			iTween.ScaleTo(girlChar, iTween.Hash("x", 0.9f, "y", 0.9f));
			iTween.MoveTo(charImage, iTween.Hash("x", 700.0f, "time", 0.2f, "oncompletetarget", gameObject, "oncomplete", "ChangeChar", 
					"oncompleteparams", 1));
			iTween.MoveTo(charImage, iTween.Hash("x", 280.0f, "time", 0.2f, "delay", 0.5f, "oncompletetarget", gameObject, "oncomplete", "EnableButtons"));
			
			// The arrow jumps above the chosen character at a fixed height and depth.
			Vector3 arrowPos = new Vector3(boyChar.transform.position.x, 146.50f, 600f);
			arrow.transform.position = arrowPos;
			// Both colliders stay off until EnableButtons runs, so no second tap can start
			// overlapping tweens.
			boyChar.collider.enabled = false;
			girlChar.collider.enabled = false;
			
			// Character Name setup
			nameText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("mainBoyName").Replace("\\n", "\n");
			nameText.GetComponent<tk2dTextMesh>().Commit();
			
			mainCharGender = "boy";
		}
	}
	
	/// <summary>
	/// Mirrors OnSelectBoy, with the 0.5 s scale tweens and the girl's name and gender.
	/// </summary>
	void OnSelectGirl()
	{
		if (selectedChar == 1)
		{
			AudioController.Play("button_select");
			selectedChar = 2;
			boyCharColor.active = false;
			iTween.ScaleTo(boyChar, iTween.Hash("x", 0.9f, "y", 0.9f, "time", 0.5f));
			girlCharColor.active = true;
			iTween.ScaleTo(girlChar, iTween.Hash("x", 1.0f, "y", 1.0f, "time", 0.5f));
			iTween.MoveTo(charImage, iTween.Hash("x", 700.0f, "time", 0.2f, "oncompletetarget", gameObject, "oncomplete", "ChangeChar", 
					"oncompleteparams", 2));
			iTween.MoveTo(charImage, iTween.Hash("x", 280.0f, "time", 0.2f, "delay", 0.5f, "oncompletetarget", gameObject, "oncomplete", "EnableButtons"));
			
			Vector3 arrowPos = new Vector3(girlChar.transform.position.x, 146.50f, 600f);
			arrow.transform.position = arrowPos;
			boyChar.collider.enabled = false;
			girlChar.collider.enabled = false;
			
			// Character Name setup
			nameText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("mainGirlName").Replace("\\n", "\n");
			nameText.GetComponent<tk2dTextMesh>().Commit();
			
			mainCharGender = "girl";
		}
	}
	
	/// <summary>
	/// Called by iTween's oncomplete with the oncompleteparams value; 1 shows the boy and any other
	/// code the girl.
	/// </summary>
	void ChangeChar(int charCode)
	{
		if (charCode == 1)
		{
			charImage.GetComponent<tk2dSprite>().spriteId  = charImage.GetComponent<tk2dSprite>().GetSpriteIdByName("chara-boy");
		}
		else
		{
			charImage.GetComponent<tk2dSprite>().spriteId  = charImage.GetComponent<tk2dSprite>().GetSpriteIdByName("chara-girl");
		}
	}
	
	/// <summary>
	/// Runs when the slide-back tween ends, allowing the next character switch.
	/// </summary>
	void EnableButtons()
	{
		boyChar.collider.enabled = true;
		girlChar.collider.enabled = true;
	}
	
	void OnWindmillPress()
	{
		rotateAmount.z += 10;
	}
	
	/// <summary>
	/// Shakes the antenna about z by up to 10 degrees for one second.
	/// </summary>
	void OnAntennaPress()
	{
		iTween.ShakeRotation(antenna, iTween.Hash("z", 10f, "time", 1f));
	}
	
	void OnNewGame()
	{
		AudioController.Play("button_next");
		
		if (!premiumShopIsShowing && !popupIsShowing)
		{	
			// Sliding the panel left by 1940 shows the character selection page, which has its own
			// Go button.
			iTween.MoveTo(menuPanel, iTween.Hash("x", -1940f, "time", 0.5f));
			selectedPage = 1;
			backButton.active = true;
			goButton.active = true;
			exitButton.SetActiveRecursively(false);
		}
	}
	
	void OnCredits()
	{
		AudioController.Play("button_next");
		exitButton.SetActiveRecursively(false);
		
		if (!premiumShopIsShowing && !popupIsShowing)
		{
			GameObject creditsPrefab = Resources.Load("MainMenu/Credits") as GameObject;
			creditsScreen = Instantiate(creditsPrefab) as GameObject;
			// Parented to the panel so it moves with it as the panel slides right.
			creditsScreen.transform.parent = menuPanel.transform;
			
			iTween.MoveTo(menuPanel, iTween.Hash("x", 1940f, "time", 0.5f));
			selectedPage = 4;
			backButton.active = true;
			exitButton.SetActiveRecursively(false);
		}
	}
	
	void OnProfile()
	{
		AudioController.Play("button_next");
		exitButton.SetActiveRecursively(false);
		
		if (!premiumShopIsShowing && !popupIsShowing)
		{
			// Profiles are filled in before the panel slides up to show them.
			SingletonMonoBehaviour<ProfileController>.Instance.InitializeProfiles();
			
			iTween.MoveTo(menuPanel, iTween.Hash("y", 2000f, "time", 0.5f));
			selectedPage = 5;
			backButton.active = true;
			exitButton.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Switching profile loads that profile's game and volume, applies the volume to the audio
	/// categories and the toggle sprites, stores the chosen index, refreshes Continue and the
	/// label, then returns to the main page.
	/// </summary>
	void OnChooseProfile(int index)
	{
		// The index is set first so that the loads that follow read the newly chosen profile.
		SingletonMonoBehaviour<GameData>.Instance.PlayerIndex = index;
		SingletonMonoBehaviour<GameData>.Instance.LoadGame();
		SingletonMonoBehaviour<GameData>.Instance.LoadVolume();
		SingletonMonoBehaviour<GameData>.Instance.SaveChosenPlayerIndex();
		
		AudioController.SetCategoryVolume("Music", SingletonMonoBehaviour<GameData>.Instance.musicVolume);
		AudioController.SetCategoryVolume("Sound", SingletonMonoBehaviour<GameData>.Instance.soundVolume);
		musicButton.GetComponent<tk2dSprite>().spriteId = musicButton.GetComponent<tk2dSprite>().GetSpriteIdByName(SingletonMonoBehaviour<GameData>.Instance.musicVolume == 0f ? "music-off-button" : "music-on-button");
		soundButton.GetComponent<tk2dSprite>().spriteId = soundButton.GetComponent<tk2dSprite>().GetSpriteIdByName(SingletonMonoBehaviour<GameData>.Instance.soundVolume == 0f ? "sound-off-button" : "sound-on-button");
		
		if (SingletonMonoBehaviour<GameData>.Instance.isPlayingFirstTime)
		{
			continueButton.SetActiveRecursively(false);
		}
		else
		{
			continueButton.SetActiveRecursively(true);
		}
		
		SetProfileText();
		
		// Returns to the main page, but only when no popup or shop is showing.
		OnBackButtonPress();
	}
	
	void SetProfileText()
	{
		// PlayerIndex counts from 0 and the label from 1, so index 0 shows "PROFILE 1".
		GameObject.Find("ProfileText").GetComponent<tk2dTextMesh>().text = "PROFILE " + (SingletonMonoBehaviour<GameData>.Instance.PlayerIndex+1);
		GameObject.Find("ProfileText").GetComponent<tk2dTextMesh>().Commit();
	}
	
	void OnPremium()
	{
		AudioController.Play("button_next");
		
		if (!premiumShopIsShowing && !popupIsShowing)
		{
			Vector3 spawnPos = new Vector3(-110, -179, 300);
			GameObject premiumShopPrefab = Resources.Load("Shop/Premium_Shop") as GameObject;
			
			// No reference to the shop is kept; its closing is learned only through the shop-close
			// event.
			Instantiate(premiumShopPrefab, spawnPos, gameObject.transform.rotation);
			premiumShopIsShowing = true;
			exitButton.SetActiveRecursively(false);
		}
	}
	
	void OnContinue()
	{
		AudioController.Play("button_next");
		if (!premiumShopIsShowing && !popupIsShowing)
		{
			// Reloads the current profile's save before going to the world map.
			SingletonMonoBehaviour<GameData>.Instance.LoadGame();
			Application.LoadLevel("RCWorldMap");
		}
	}
	
	void OnStartGame()
	{
		AudioController.Play("button_next");
		if (!premiumShopIsShowing && !popupIsShowing)
		{
			// A player with a saved game is warned before it is overwritten: OK runs newGame,
			// Cancel runs closePopupMainMenu, and Go and Back stay hidden meanwhile.
			if (!SingletonMonoBehaviour<GameData>.Instance.isPlayingFirstTime)
			{
				goButton.SetActiveRecursively(false);
				backButton.SetActiveRecursively(false);
				Vector3 spawnPos = new Vector3(0, 0, -5);
				GameObject popupPrefab = Resources.Load("UI/PopUpScreen") as GameObject;
				popupScreen = Instantiate(popupPrefab, spawnPos, gameObject.transform.rotation) as GameObject;
				Dictionary<string, string> dict = new Dictionary<string, string>();
				dict.Add("OK", "newGame");
				dict.Add("Cancel", "closePopupMainMenu");
				popupIsShowing = true;
				EventsManager.OnNotification(Localization.instance.Get("popupNewGameWarning"), dict);
			}
			else
			{
				PerformNewGame();
			}
		}
	}
	
	/// <summary>
	/// Both paths reset GameData, store the gender, clear the first-time flag and save before
	/// loading, so Continue appears on a later visit. A first game also starts LevelData at chapter
	/// 0, level 1, index 0 and plays the cutscene; otherwise it goes to the world map.
	/// </summary>
	void PerformNewGame()
	{
		// Reports the gender chosen for this run.
		EventsManager.OnAnalyticsCheckCharacterGender(mainCharGender);
		if (SingletonMonoBehaviour<GameData>.Instance.isPlayingFirstTime)
		{
			SingletonMonoBehaviour<GameData>.Instance.InitData();
			SingletonMonoBehaviour<GameData>.Instance.charGender = mainCharGender;
			SingletonMonoBehaviour<GameData>.Instance.isPlayingFirstTime = false;
			SingletonMonoBehaviour<GameData>.Instance.SaveProgress();
			
			SingletonMonoBehaviour<LevelData>.Instance.chapter = 0;
			SingletonMonoBehaviour<LevelData>.Instance.level = 1;
			SingletonMonoBehaviour<LevelData>.Instance.levelIndex = 0;
			Application.LoadLevel("RCCutscene");
		}
		else
		{
			SingletonMonoBehaviour<GameData>.Instance.InitData();
			SingletonMonoBehaviour<GameData>.Instance.charGender = mainCharGender;
			SingletonMonoBehaviour<GameData>.Instance.isPlayingFirstTime = false;
			SingletonMonoBehaviour<GameData>.Instance.SaveProgress();
			Application.LoadLevel("RCWorldMap");
		}
	}
	
	/// <summary>
	/// Sets a fixed level and the competition flag before loading; Start clears the flag when the
	/// menu comes back.
	/// </summary>
	void OnCompetition()
	{
		SingletonMonoBehaviour<LevelData>.Instance.chapter = 2;
		SingletonMonoBehaviour<LevelData>.Instance.level = 2;
		SingletonMonoBehaviour<LevelData>.Instance.levelIndex = 21;
		SingletonMonoBehaviour<LevelData>.Instance.isCompetition = true;
		Application.LoadLevel("RCLoadingScreen");
	}
	
	/// <summary>
	/// Uses the first level with the competition flag set.
	/// </summary>
	void OnCompetitionTutorial()
	{
		SingletonMonoBehaviour<LevelData>.Instance.chapter = 0;
		SingletonMonoBehaviour<LevelData>.Instance.level = 1;
		SingletonMonoBehaviour<LevelData>.Instance.levelIndex = 0;
		SingletonMonoBehaviour<LevelData>.Instance.isCompetition = true;
		Application.LoadLevel("RCLoadingScreen");
	}
	
	void OnPhotoBook()
	{
		AudioController.Play("button_next");
		
		if (!premiumShopIsShowing && !popupIsShowing)
		{
			// With the panel at y 0, the book spawns at world y -800 and the panel rises to 800,
			// so the book ends up centred at y 0.
			Vector3 spawnPos = new Vector3(0, -800, 700.0f);
			GameObject photoBookPrefab = Resources.Load("MainMenu/PhotoBook") as GameObject;
			photobookScreen = Instantiate(photoBookPrefab, spawnPos, gameObject.transform.rotation) as GameObject;
			photobookScreen.transform.parent = menuPanel.transform;
			iTween.MoveTo(menuPanel, iTween.Hash("y", 800f, "time", 0.5f));
			selectedPage = 2;
			backButton.active = true;
			exitButton.SetActiveRecursively(false);
		}
	}
	
	void OnRecipeBook()
	{
		AudioController.Play("button_next");
		
		if (!premiumShopIsShowing && !popupIsShowing)
		{
			// The mirror of the photo book: spawned at y 800 while the panel moves to -800.
			Vector3 spawnPos = new Vector3(0, 800, 700.0f);
			GameObject recipeBookPrefab = Resources.Load("MainMenu/RecipeBook") as GameObject;
			recipebookScreen = Instantiate(recipeBookPrefab, spawnPos, gameObject.transform.rotation) as GameObject;
			recipebookScreen.transform.parent = menuPanel.transform;
			iTween.MoveTo(menuPanel, iTween.Hash("y", -800f, "time", 0.5f));
			selectedPage = 3;
			backButton.active = true;
			exitButton.SetActiveRecursively(false);
		}
	}
	
	void OnBackButtonPress()
	{
		if (!popupIsShowing && !premiumShopIsShowing)
		{
			AudioController.Play("button_back");
			// The sub screens are destroyed only when this tween ends, so they stay visible while
			// sliding away.
			iTween.MoveTo(menuPanel, iTween.Hash("x", 0f, "y", 0.0f, "time", 0.5f, "oncomplete", "OnBackComplete", "oncompletetarget", gameObject));
			selectedPage = 0;
			backButton.active = false;
			goButton.active = false;
			exitButton.SetActiveRecursively(true);
		}
	}
	
	/// <summary>
	/// Unity's object check is false for missing or destroyed objects, and each field is cleared so
	/// a later back press skips it.
	/// </summary>
	void OnBackComplete()
	{
		if (creditsScreen)
		{
			Destroy(creditsScreen);
			creditsScreen = null;
		}
		if (photobookScreen)
		{
			Destroy(photobookScreen);
			photobookScreen = null;
		}
		if (recipebookScreen)
		{
			Destroy(recipebookScreen);
			recipebookScreen = null;
		}
	}
	
	void OnPostFacebook()
	{
		// The keys are the share dialog fields handed to the Facebook Android plugin.
		Dictionary<string,object> data = new Dictionary<string, object>();
		data.Add("link", "http://prime31.com");
		data.Add("name", "link name goes here");
		data.Add("picture", "http://prime31.com/assets/images/prime31logo.png");
		data.Add("caption", "the caption for the image is here");
		data.Add("description", "description of what this share dialog is all about");
		
		// we can pass in our dictionary
		FacebookAndroid.showFacebookShareDialog(data);
	}
	
	void OnPostTwitter()
	{
		Debug.Log("posting to twitter");
		string str = "Just made ¥(score) playing Ramen Chain by @examplegamestudio support me to get an iPhone guys! #RamenChainIBOXcompetition";
		
		// The message is posted as fixed text through SocialController.
		SingletonMonoBehaviour<SocialController>.Instance.PostToTwitter(str);
    }
    
    void OnReceivePostNotification(int type, bool isSuccess)
    {
    	// The popup is placed at z -5 at this object's position; all four result branches create
    	// the same popup, which tells the result and closes with its one button.
    	Vector3 spawnPos = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, -5);
		GameObject popupPrefab = Resources.Load("UI/PopUpScreen") as GameObject;
    	GameObject popup;
    	if (type == (int)EventsManager.SocialEvent.FACEBOOK_STATUS)
		{
			if (isSuccess)
			{
				popup = Instantiate(popupPrefab, spawnPos, gameObject.transform.rotation) as GameObject;
			}
			else
			{
				popup = Instantiate(popupPrefab, spawnPos, gameObject.transform.rotation) as GameObject;
			}
		}
		else
		{
			if (isSuccess)
			{
				popup = Instantiate(popupPrefab, spawnPos, gameObject.transform.rotation) as GameObject;
			}
			else
			{
				popup = Instantiate(popupPrefab, spawnPos, gameObject.transform.rotation) as GameObject;
			}
		}
		// Kept so that the closePopupQuitGame action can destroy it.
		popupScreen = popup;
		Dictionary<string, string> dict = new Dictionary<string, string>();
		dict.Add("Close", "closePopupQuitGame");
		popupIsShowing = true;
		// The success text is localized and its escaped line breaks are turned into real ones,
		// while the failure text is fixed.
		EventsManager.OnNotification(isSuccess ? Localization.instance.Get("popupPostSuccess").Replace("\\n", "\n") : "Post Failed", dict);
    }
	
	/// <summary>
	/// Any music volume above 0 mutes to 0 and a muted one goes to full 1, so a level like 0.5
	/// becomes 0 and then 1; the choice is saved to the current profile.
	/// </summary>
	void OnToggleMusic()
	{
		AudioController.Play("button_select");
		
		float volumeToSet;
		if (AudioController.GetCategoryVolume("Music") > 0)
		{
			volumeToSet = 0f;
			musicButton.GetComponent<tk2dSprite>().spriteId = musicButton.GetComponent<tk2dSprite>().GetSpriteIdByName("music-off-button");
		}
		else
		{
			volumeToSet = 1f;
			musicButton.GetComponent<tk2dSprite>().spriteId = musicButton.GetComponent<tk2dSprite>().GetSpriteIdByName("music-on-button");
		}
		AudioController.SetCategoryVolume("Music", volumeToSet);
		SingletonMonoBehaviour<GameData>.Instance.musicVolume = volumeToSet;
		SingletonMonoBehaviour<GameData>.Instance.SaveVolume();
	}
	
	/// <summary>
	/// Same toggle as music, for the sound category and its button.
	/// </summary>
	void OnToggleSound()
	{
		AudioController.Play("button_select");
		
		float volumeToSet;
		if (AudioController.GetCategoryVolume("Sound") > 0)
		{
			volumeToSet = 0f;
			soundButton.GetComponent<tk2dSprite>().spriteId = soundButton.GetComponent<tk2dSprite>().GetSpriteIdByName("sound-off-button");
		}
		else
		{
			volumeToSet = 1f;
			soundButton.GetComponent<tk2dSprite>().spriteId = soundButton.GetComponent<tk2dSprite>().GetSpriteIdByName("sound-on-button");
		}
		AudioController.SetCategoryVolume("Sound", volumeToSet);
		SingletonMonoBehaviour<GameData>.Instance.soundVolume = volumeToSet;
		SingletonMonoBehaviour<GameData>.Instance.SaveVolume();
	}
	
	void OnExitGame()
	{
		if (!popupIsShowing && !premiumShopIsShowing)
		{
			// OK runs quitGame and Cancel runs closePopupQuitGame, which only closes the popup.
			Vector3 spawnPos = new Vector3(0, 0, -5);
			GameObject popupPrefab = Resources.Load("UI/PopUpScreen") as GameObject;
			popupScreen = Instantiate(popupPrefab, spawnPos, gameObject.transform.rotation) as GameObject;
			Dictionary<string, string> dict = new Dictionary<string, string>();
			dict.Add("OK", "quitGame");
			dict.Add("Cancel", "closePopupQuitGame");
			popupIsShowing = true;
			EventsManager.OnNotification(Localization.instance.Get("popupQuitGameWarning").Replace("\\n", "\n"), dict);
		}
	}
}
