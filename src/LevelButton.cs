/*
 * Sets up one day button in the level-selection grid. Locked days get the locked sprite and a
 * hidden label, and unlocked days show their earned stars. Clicking an unlocked day stores the
 * level, saves, and loads the next scene.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour {
	
	public int levelNum; 

	public GameObject text;
	
	public GameObject[] starsArray;
		
	private int index;
	
	// Use this for initialization
	void Start () 
	{
		// Each chapter owns ten slots, so chapter 2, level 3 gives 2 * 10 + 2 = 22.
		index = LevelData.Instance.chapter * 10 + (levelNum - 1);
		
		for (int loop = 0; loop < starsArray.Length; loop ++) {
			starsArray[loop].active = false;
		}
		
		if (!GameData.Instance.unlockedLevels[index]) 
		{
			// if level is not unlocked
			tk2dSprite spriteSelection = gameObject.GetComponent<tk2dSprite>();
			spriteSelection.spriteId = spriteSelection.GetSpriteIdByName( "locked-level" );
			
			text.active = false;
			text.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("Day") + " " + levelNum.ToString();
			text.GetComponent<tk2dTextMesh>().Commit();
		}
		else 
		{
			// have unlocked, display star if there are previous attempt
			for (int loop = 0; loop < GameData.Instance.levelStarCollected[index]; loop ++) {
				starsArray[loop].active = true;
			}
		}
	}
	
	void OnClick() {
		if (GameData.Instance.unlockedLevels[index])
		{
			AudioController.Play("button_next");		
			
			tk2dSprite spriteSelection = gameObject.GetComponent<tk2dSprite>();
			spriteSelection.spriteId = spriteSelection.GetSpriteIdByName( "block1-press" );

			LevelData.Instance.level = levelNum;
			LevelData.Instance.levelIndex = index;
		
			GameData.Instance.SaveProgress();
			
			// A slot index divisible by ten, such as 20, is a chapter's first day, and it loads
			// RCCutscene instead of the loading screen.
			if (LevelData.Instance.levelIndex % 10 == 0)
			{
				Application.LoadLevel("RCCutscene");
			}
			else 
			{
				Application.LoadLevel("RCloadingScreen");
			}
		}
	}
}
