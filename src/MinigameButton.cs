/*
 * Shows the current chapter's minigame button either as locked, or as unlocked with one star lit
 * per minigame star collected. On click it saves progress and loads the RCDishes scene, but only
 * when the minigame is unlocked.
 */
using UnityEngine;

public class MinigameButton : MonoBehaviour {

	public GameObject text;
	public GameObject[] starsArray;

	private void Start() {
		for (int i = 0; i < starsArray.Length; i++) {
			starsArray[i].active = false;
		}
		if (GameData.Instance.unlockedMiniGames[LevelData.Instance.chapter] == false) {
			tk2dSprite sprite = gameObject.GetComponent<tk2dSprite>();
			sprite.spriteId = sprite.GetSpriteIdByName("locked-level");
			text.active = false;
		} else {
			// Lights stars in order, e.g. 2 collected lights entries 0 and 1; the count must not
			// exceed starsArray.Length.
			for (int i = 0; i < GameData.Instance.minigameStarCollected[LevelData.Instance.chapter]; i++) {
				starsArray[i].active = true;
			}
		}
	}

	private void OnClick() {
		if (GameData.Instance.unlockedMiniGames[LevelData.Instance.chapter] == true) {
			GameData.Instance.SaveProgress();
			Application.LoadLevel("RCDishes");
		}
	}
}
