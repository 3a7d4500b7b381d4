/*
 * Makes a world-map city marker act as a tap button. A press that starts on the marker scales it
 * up, and a release on the same marker picks its chapter. That opens the level dialog if the
 * chapter's restaurant is bought, otherwise the chapter-select screen. Level-dialog open and close
 * events keep a shared "dialog showing" flag on every marker, which blocks taps while a dialog is
 * up. Start greys out locked chapters, and the unlock event restores them.
 */
using UnityEngine;

/// <summary>
/// One city marker on the world map; levelNum is the chapter index it opens and also indexes
/// requiredStars, so it must stay within 0..4.
/// </summary>
public class MapCityController : MonoBehaviour
{
	public GameObject house;
	public GameObject titleText;
	public GameObject arrow;
	public int levelNum;

	GameObject chapterPrefab;
	GameObject levelPrefab;
	GameObject dialog;
	Vector3 chapterScreenPos;
	tk2dSprite selectedHouseSprite;
	tk2dSprite selectedPostcardSprite;
	/// <summary>
	/// Kept in step through the level-dialog open and close events, so every marker knows when any
	/// marker's dialog is open.
	/// </summary>
	bool dialogIsShowing = false;
	/// <summary>
	/// Links a press to its release, so a release counts only if the press began on this marker.
	/// </summary>
	bool buttonIsPressed = false;

	void OnEnable()
	{
		Gesture.onMouse1DownE += Pressed;
		Gesture.onTouchDownE += Pressed;
		Gesture.onMouse1UpE += Unpressed;
		Gesture.onTouchUpE += Unpressed;
		EventsManager.onLevelDialogOpenE += OnDialogOpen;
		EventsManager.onLevelDialogCloseE += OnDialogClose;
		EventsManager.onUnlockChapterE += OnChapterUnlocked;
	}

	void OnDisable()
	{
		Gesture.onMouse1DownE -= Pressed;
		Gesture.onTouchDownE -= Pressed;
		Gesture.onMouse1UpE -= Unpressed;
		Gesture.onTouchUpE -= Unpressed;
		EventsManager.onLevelDialogOpenE -= OnDialogOpen;
		EventsManager.onLevelDialogCloseE -= OnDialogClose;
		EventsManager.onUnlockChapterE -= OnChapterUnlocked;
	}

	void OnDialogOpen()
	{
		dialogIsShowing = true;
	}

	void OnDialogClose()
	{
		dialogIsShowing = false;
	}

	void OnChapterUnlocked(int chapterNum)
	{
		if (chapterNum == levelNum)
		{
			arrow.active = false;
			titleText.active = true;
			house.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 1f);
			gameObject.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 1f);
		}
	}

	void Start ()
	{
		int[] requiredStars = {0, 15, 45, 85, 120};
		chapterPrefab = Resources.Load("WorldMap/ChapterSelect") as GameObject;
		levelPrefab = Resources.Load("WorldMap/LevelDialog") as GameObject;
		chapterScreenPos = new Vector3(0, 0, 100);
		Vector3 levelDialogPos;
		// When returning with goToLevelShop set and the restaurant bought, the level dialog
		// reopens at once. The open event sets dialogIsShowing on every subscribed marker, so
		// markers whose Start runs later skip this.
		if (SingletonMonoBehaviour<LevelData>.Instance.goToLevelShop && SingletonMonoBehaviour<GameData>.Instance.purchasedResto[SingletonMonoBehaviour<LevelData>.Instance.chapter] && !dialogIsShowing)
		{
			levelDialogPos = new Vector3(0, 25, 100);
			dialog = Instantiate(levelPrefab, levelDialogPos, gameObject.transform.rotation) as GameObject;
			EventsManager.OnLevelDialogOpen();
		}

		// A locked chapter has its title hidden, its house drawn black and its marker fully
		// transparent. Its arrow stays only once the player's stars reach the requirement; for
		// example, levelNum 2 needs 45 stars, so it keeps the arrow at 50 stars and hides it at
		// 30.
		if (!SingletonMonoBehaviour<GameData>.Instance.unlockedChapters[levelNum])
		{
			titleText.active = false;
			house.GetComponent<tk2dSprite>().color = new Color(0f, 0f, 0f, 1f);
			gameObject.GetComponent<tk2dSprite>().color = new Color(0f, 0f, 0f, 0f);
			if ((requiredStars[levelNum] > SingletonMonoBehaviour<GameData>.Instance.star))
			{
				arrow.active = false;
			}
		}
		else
		{
			arrow.active = false;
		}
	}

	void Pressed(Vector2 pos)
	{
		Ray ray = Camera.main.ScreenPointToRay(pos);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit) && hit.collider.gameObject == gameObject && !dialogIsShowing)
		{
			buttonIsPressed = true;
			// The pressed scale is 0.35; Unpressed restores the resting 0.3.
			gameObject.transform.localScale = new Vector3(0.35f, 0.35f, 1f);
		}
	}

	void Unpressed(Vector2 pos)
	{
		Ray ray = Camera.main.ScreenPointToRay(pos);
		// The scale resets on any release after a press, even when the finger is lifted off the
		// marker.
		if (buttonIsPressed)
		{
			gameObject.transform.localScale = new Vector3(0.3f, 0.3f, 1f);
		}
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit) && hit.collider.gameObject == gameObject && !dialogIsShowing && buttonIsPressed)
		{
			AudioController.Play("button_next");
			SingletonMonoBehaviour<LevelData>.Instance.chapter = levelNum;
			Vector3 levelDialogPos;
			string cityName = string.Empty;
			switch (SingletonMonoBehaviour<LevelData>.Instance.chapter)
			{
				case 0:
					cityName = "hakodate";
					break;
				case 1:
					cityName = "kitakata";
					break;
				case 2:
					cityName = "fukuoka";
					break;
				case 3:
					cityName = "sapporo";
					break;
				case 4:
					cityName = "tokyo";
					break;
			}
			// The same dialog position is used as in Start; without a bought restaurant, the
			// chapter-select prefab opens at chapterScreenPos instead.
			if (SingletonMonoBehaviour<GameData>.Instance.purchasedResto[SingletonMonoBehaviour<LevelData>.Instance.chapter] && !dialogIsShowing)
			{
				levelDialogPos = new Vector3(0, 25, 100);
				dialog = Instantiate(levelPrefab, levelDialogPos, gameObject.transform.rotation) as GameObject;
			}
			else if(!dialogIsShowing)
			{
				dialog = Instantiate(chapterPrefab, chapterScreenPos, gameObject.transform.rotation) as GameObject;
			}
			buttonIsPressed = false;
			EventsManager.OnLevelDialogOpen();
		}
		// The flag is cleared on every release, so a later release without a fresh press on this
		// marker does nothing.
		buttonIsPressed = false;
	}
}
