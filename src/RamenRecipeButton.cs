/*
 * Shows one ramen recipe thumbnail, decides at Start whether it is locked from the chapters
 * unlocked in GameData, and fills a shared detail panel when clicked. The index selects the recipe
 * name, the bowl size and the localization keys. A locked recipe shows its thumbnail and bowl in
 * black and the "Locked" text instead of its name and description.
 */
using UnityEngine;

public class RamenRecipeButton : MonoBehaviour
{
	/// <summary>
	/// Drives lock state, bowl size, the recipeNameArray lookup and the "ramen&lt;index&gt;Name"
	/// and "ramen&lt;index&gt;Desc" keys.
	/// </summary>
	public int index;
	
	public GameObject thumbnail;
	public GameObject selector;
	public GameObject bowl;
	public GameObject ramen;
	public GameObject overlay;

	public GameObject textName;
	public GameObject textDescription;
	
	/// <summary>
	/// Stays empty until Start's switch sets it.
	/// </summary>
	private string bowlSize = string.Empty;
	
	/// <summary>
	/// Starts locked; only Start can clear it.
	/// </summary>
	private bool isLocked = true;
	
	// Use this for initialization
	void Start ()
	{
		// Indices 0 to 3 are always open, and each chapter flag opens every index below its bound.
		// For example, index 10 unlocks when chapter 2, 3, 4 or 5 is unlocked, since all those
		// bounds exceed 10. Chapter 6 opens every index.
		if(index < 4 || 
		(SingletonMonoBehaviour<GameData>.Instance.unlockedChapters[1] && index < 7) ||
		(SingletonMonoBehaviour<GameData>.Instance.unlockedChapters[2] && index < 13) ||
		(SingletonMonoBehaviour<GameData>.Instance.unlockedChapters[3] && index < 18) ||
		(SingletonMonoBehaviour<GameData>.Instance.unlockedChapters[4] && index < 24) ||
		(SingletonMonoBehaviour<GameData>.Instance.unlockedChapters[5] && index < 27) ||
		(SingletonMonoBehaviour<GameData>.Instance.unlockedChapters[6]))
		{
			isLocked = false;
		}

		if(isLocked) {
			// A black tint turns the thumbnail into a silhouette.
			thumbnail.GetComponent<tk2dSprite>().color = Color.black;
		}
		
		// Bowl size cycles large, small, medium by index. For example, index 7 gives 7 % 3 = 1,
		// which is small.
		switch(index % 3)
		{
			case 0:
				bowlSize = "large";
			break;
			case 1:
				bowlSize = "small";
			break;
			case 2:
				bowlSize = "medium";
			break;
		}
		
		// recipeNameArray must have an entry at this index, and a sprite named, for example,
		// "ramen_<name>_small" must exist.
		string spriteName = "ramen_" + SingletonMonoBehaviour<RecipeController>.Instance.recipeNameArray[index] + "_" + bowlSize;
		Debug.Log (spriteName);
		thumbnail.GetComponent<tk2dSprite>().spriteId = thumbnail.GetComponent<tk2dSprite>().GetSpriteIdByName(spriteName);
		
		// Only the button with index 1 fills the detail panel at Start, so the panel opens showing
		// that recipe. Index 1 is always unlocked, so the white, named view is correct.
		if(index == 1)
		{
			bowl.GetComponent<tk2dSprite>().color = Color.white;
			ramen.GetComponent<tk2dSprite>().color = Color.white;
			overlay.GetComponent<tk2dSprite>().color = Color.white;
			
			textName.active = true;
			
			bowl.GetComponent<tk2dSprite>().spriteId = bowl.GetComponent<tk2dSprite>().GetSpriteIdByName("bowl_" + bowlSize);
			overlay.GetComponent<tk2dSprite>().spriteId = overlay.GetComponent<tk2dSprite>().GetSpriteIdByName("bowl_" + bowlSize + "_overlay");
			ramen.GetComponent<tk2dAnimatedSprite>().Play(SingletonMonoBehaviour<RecipeController>.Instance.recipeNameArray[index]);
			
			textName.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("ramen" + index + "Name").Replace("\\n", "\n");
			textName.GetComponent<tk2dTextMesh>().Commit();
			
			textDescription.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("ramen" + index + "Desc").Replace("\\n", "\n");
			textDescription.GetComponent<tk2dTextMesh>().Commit();
		}
		
	}

	void OnClick()
	{
		AudioController.Play("button_select");

		// Locked recipes still load the bowl and animation but draw them black, hide the name and
		// show the "Locked" text.
		if(isLocked) {
			bowl.GetComponent<tk2dSprite>().color = Color.black;
			ramen.GetComponent<tk2dSprite>().color = Color.black;
			overlay.GetComponent<tk2dSprite>().color = Color.black;
			
			textName.active = false;
			
			bowl.GetComponent<tk2dSprite>().spriteId = bowl.GetComponent<tk2dSprite>().GetSpriteIdByName("bowl_" + bowlSize);
			overlay.GetComponent<tk2dSprite>().spriteId = overlay.GetComponent<tk2dSprite>().GetSpriteIdByName("bowl_" + bowlSize + "_overlay");
			ramen.GetComponent<tk2dAnimatedSprite>().Play(SingletonMonoBehaviour<RecipeController>.Instance.recipeNameArray[index]);
			
			// Both branches glide the shared selector onto this button over 0.5 seconds.
			iTween.MoveTo(selector, iTween.Hash("x", gameObject.transform.position.x, "y", gameObject.transform.position.y, "time", 0.5f));
			
			textDescription.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("Locked").Replace("\\n", "\n");
			textDescription.GetComponent<tk2dTextMesh>().Commit();
		} else {
			bowl.GetComponent<tk2dSprite>().color = Color.white;
			ramen.GetComponent<tk2dSprite>().color = Color.white;
			overlay.GetComponent<tk2dSprite>().color = Color.white;
			
			textName.active = true;
			
			bowl.GetComponent<tk2dSprite>().spriteId = bowl.GetComponent<tk2dSprite>().GetSpriteIdByName("bowl_" + bowlSize);
			overlay.GetComponent<tk2dSprite>().spriteId = overlay.GetComponent<tk2dSprite>().GetSpriteIdByName("bowl_" + bowlSize + "_overlay");
			ramen.GetComponent<tk2dAnimatedSprite>().Play(SingletonMonoBehaviour<RecipeController>.Instance.recipeNameArray[index]);
			
			iTween.MoveTo(selector, iTween.Hash("x", gameObject.transform.position.x, "y", gameObject.transform.position.y, "time", 0.5f));
			
			textName.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("ramen" + index + "Name").Replace("\\n", "\n");
			textName.GetComponent<tk2dTextMesh>().Commit();
			
			textDescription.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("ramen" + index + "Desc").Replace("\\n", "\n");
			textDescription.GetComponent<tk2dTextMesh>().Commit();
		}
	}
}
