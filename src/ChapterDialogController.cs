/*
 * Shows the unlock dialog for one chapter. At start it picks the house and postcard sprites for
 * LevelData's chapter, and shows the buy button only when the player's stars reach that chapter's
 * threshold. Buying raises the unlock event and slides the box away with iTween. When the slide
 * completes, the chapter is recorded as purchased and unlocked, progress is saved, and this dialog
 * is replaced by the level-selection dialog.
 */
using UnityEngine;

public class ChapterDialogController : MonoBehaviour {

	public GameObject box;
	public GameObject postcard;
	public GameObject closeButton;
	public GameObject selectedHouse;
	public GameObject buyButton;
	public GameObject unlockText;
	public GameObject requiredStarObj;
	public GameObject requiredStarText;
	
	public int chapterNum;
	
	private GameObject levelSelectPrefab;
	private GameObject levelSelectObj;
	
	private tk2dSprite houseSprite;
	private tk2dSprite postcardSprite;
	
	private int[] requiredStar;
	
	private void OnPurchaseResto()
	{
		AudioController.Play("button_next");
		EventsManager.OnUnlockChapter(chapterNum);
			
		postcard.active = false;
		closeButton.active = false;
		
	    // ActivateLevelSelection is named as the oncomplete callback on this object, so it runs
	    // when the 0.5 s slide to local x -225 ends, and renaming it breaks that call.
	    iTween.MoveTo(box, iTween.Hash("x", -225f, "time", 0.5f, "isLocal", true, "easeType", "easeInOutExpo", "loopType", "none", "oncompletetarget", gameObject, "oncomplete", "ActivateLevelSelection"));
	}
	
	private void ActivateLevelSelection()
	{	
		// The saved chapter only moves forward: unlocking chapter 1 while chapter 3 is recorded
		// keeps 3.
		if (chapterNum > GameData.Instance.chapter) 
		{
			GameData.Instance.chapter = chapterNum;
		}
		
		GameData.Instance.purchasedResto[chapterNum] = true;
		GameData.Instance.unlockedChapters[chapterNum] = true;
		
		GameData.Instance.SaveProgress();
		
		levelSelectPrefab = Resources.Load("WorldMap/LevelDialog") as GameObject;
		Vector3 levelLocation = new Vector3(0, 25, 100);
		levelSelectObj = Instantiate(levelSelectPrefab, levelLocation, gameObject.transform.rotation) as GameObject;
		
		Destroy(gameObject);
	}
	
	void Start() {
		// Star thresholds by chapter index 0 to 4. For chapter 2 the player needs 45 stars, so
		// with 30 stars the buy button is hidden and the text shows 45. A chapter outside 0 to 4
		// throws an index error here.
		requiredStar = new int[] { 0,  15,  45, 85, 120 };
		
		Debug.Log(requiredStar[LevelData.Instance.chapter]);
		
		if (GameData.Instance.star < requiredStar[LevelData.Instance.chapter])
		{
			buyButton.SetActiveRecursively(false);
			
			requiredStarText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("RequiredStar").Replace("(stars)", requiredStar[LevelData.Instance.chapter].ToString());
			requiredStarText.GetComponent<tk2dTextMesh>().Commit();
		}
		else 
		{
			buyButton.SetActiveRecursively(true);	
			requiredStarObj.SetActiveRecursively(false);
		}
		
		closeButton.GetComponent<tk2dButton>().viewCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		buyButton.GetComponent<tk2dButton>().viewCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		
		chapterNum = LevelData.Instance.chapter;
		
		string houseName = string.Empty;
		
		switch (chapterNum)
		{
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
		}
		
		selectedHouse.GetComponent<tk2dSprite>().spriteId = selectedHouse.GetComponent<tk2dSprite>().GetSpriteIdByName( "building_" + houseName);
		// The postcard id is looked up through the house sprite's collection, so both names must
		// exist in that collection.
		postcard.GetComponent<tk2dSprite>().spriteId = selectedHouse.GetComponent<tk2dSprite>().GetSpriteIdByName( "postcard_" + houseName);
		
		unlockText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("Unlock");
	}
	
	private void OnCloseDialog()
	{
		AudioController.Play("button_back");
		EventsManager.OnLevelDialogClose();
		Destroy(gameObject);
	}	
}
