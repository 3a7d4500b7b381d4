/*
 * Runs the level-select dialog for the current chapter. On Start it picks the house and postcard
 * sprites and totals the chapter's stars. It closes the dialog on a physical back press unless the
 * level shop is open. Shop state comes only from the EventsManager open and close events, so the
 * handlers are subscribed in OnEnable and removed in OnDisable.
 */
using UnityEngine;

public class LevelSelectController : MonoBehaviour {

	public GameObject house;
	public GameObject postcard;
	public GameObject backButton;
	public GameObject dialog;
	public GameObject chapterStarText;

	/// <summary>
	/// Set by the shop open and close events; while true, OnPhysicalBackPress leaves the dialog
	/// open.
	/// </summary>
	private bool shopIsShowing;

	private void OnEnable() {
		EventsManager.onLevelShopOpenE += OnLevelShopOpen;
		EventsManager.onLevelShopCloseE += OnLevelShopClose;
		EventsManager.onPhysicalBackPressE += OnPhysicalBackPress;
	}

	private void OnDisable() {
		EventsManager.onLevelShopOpenE -= OnLevelShopOpen;
		EventsManager.onLevelShopCloseE -= OnLevelShopClose;
		EventsManager.onPhysicalBackPressE -= OnPhysicalBackPress;
	}

	private void Start() {
		backButton.GetComponent<tk2dButton>().viewCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();

		// The chapter index picks the suffix shared by the building_ and postcard_ sprite names,
		// e.g. chapter 2 gives building_fukuoka and postcard_fukuoka; a chapter outside 0 to 6
		// leaves the suffix empty.
		string houseName = string.Empty;
		switch(LevelData.Instance.chapter) {
			case 0:
				houseName = "hakodate";
				break;
			case 1:
				houseName = "kitakata";
				break;
			case 2:
				houseName = "fukuoka";
				break;
			case 3:
				houseName = "sapporo";
				break;
			case 4:
				houseName = "tokyo";
				break;
			case 5:
				houseName = "singapore";
				break;
			case 6:
				houseName = "newyork";
				break;
		}

		house.GetComponent<tk2dSprite>().spriteId = house.GetComponent<tk2dSprite>().GetSpriteIdByName("building_" + houseName);
		postcard.GetComponent<tk2dSprite>().spriteId = postcard.GetComponent<tk2dSprite>().GetSpriteIdByName("postcard_" + houseName);

		int chapterStars = 0;
		int currentLevel;
		// Each chapter owns ten consecutive level slots, so chapter 2 sums levelStarCollected[20]
		// through [29]; the chapter's minigame stars are added after the loop.
		for (
			currentLevel = LevelData.Instance.chapter * 10;
			currentLevel < (LevelData.Instance.chapter * 10) + 10;
			currentLevel++
		) {
			Debug.Log(currentLevel);
			chapterStars += GameData.Instance.levelStarCollected[currentLevel];
		}

		chapterStars += GameData.Instance.minigameStarCollected[LevelData.Instance.chapter];

		chapterStarText.GetComponent<tk2dTextMesh>().text = chapterStars.ToString() + " / 33";
		chapterStarText.GetComponent<tk2dTextMesh>().Commit();
	}
	
	private void OnLevelDialogClose() {
		AudioController.Play("button_back");
		EventsManager.OnLevelDialogClose();
		Destroy(dialog);	
	}

	private void OnLevelShopOpen() {
		shopIsShowing = true;
	}

	private void OnLevelShopClose() {
		shopIsShowing = false;
	}

	private void OnPhysicalBackPress() {
		if (!shopIsShowing) {
			OnLevelDialogClose();
		}
	}

}
