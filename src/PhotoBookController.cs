/*
 * Runs a three-tab photo book of shops, people and special characters. Start works out a front and
 * a back position for the tabs and the images, points each tab's tk2dButton at the main camera,
 * and announces the default "normal" selection. A tab handler brings its own tab and image
 * forward, sends the others back, and raises EventsManager.OnPhotobookSelection. An item handler
 * glides that tab's selector to a marker object and swaps the tab's image sprite. People and
 * special items also rewrite the name and description texts from Localization. Start must run
 * before any tab handler, because the handlers place objects at the positions that Start computes.
 */
using UnityEngine;

public class PhotoBookController : MonoBehaviour
{
	/// <summary>
	/// Tab buttons that are moved between the front and back positions. Start requires each of them
	/// to carry a tk2dButton component.
	/// </summary>
	public GameObject peopleTab;
	public GameObject shopsTab;
	public GameObject specialTab;

	/// <summary>
	/// Marker objects whose positions the selectors glide to. The handlers use fixed indices, so
	/// shops needs at least 5 entries, normals at least 6 and specials at least 10.
	/// </summary>
	public GameObject[] shops;
	public GameObject[] normals;
	public GameObject[] specials;

	/// <summary>
	/// Display sprites, one per tab; each needs a tk2dSprite. Only the image of the active tab is
	/// moved to frontImagePos.
	/// </summary>
	public GameObject shopImage;
	public GameObject peopleImage;
	public GameObject specialImage;
	
	/// <summary>
	/// Highlights that iTween slides onto the pressed item's marker.
	/// </summary>
	public GameObject shopSelector;
	public GameObject normalSelector;
	public GameObject specialSelector;

	/// <summary>
	/// Shared by the people and special handlers. Switching tabs does not reset them, so they keep
	/// the text of whichever item was pressed last.
	/// </summary>
	public GameObject descriptionText;
	public GameObject nameText;

	/// <summary>
	/// Hold Vector3.zero until Start fills them in, and all three tab handlers read them.
	/// </summary>
	private Vector3 backTabPos;
	private Vector3 frontTabPos;

	private Vector3 backImagePos;
	private Vector3 frontImagePos;

	// Use this for initialization
	void Start ()
	{
		// Both tab positions copy peopleTab's x, take its y plus 800, and differ only in z (640
		// front, 670 back). For example, peopleTab at (100, -600, 650) gives back (100, 200, 670)
		// and front (100, 200, 640). Every tab is later placed at this same x and y.
		backTabPos = new Vector3(peopleTab.transform.position.x, peopleTab.transform.position.y + 800, 670);
		frontTabPos = new Vector3(peopleTab.transform.position.x, peopleTab.transform.position.y + 800, 640);

		// Image positions are built from peopleImage the same way, with z 660 for the front and
		// 800 for the back.
		backImagePos = new Vector3(peopleImage.transform.position.x, peopleImage.transform.position.y + 800, 800);
		frontImagePos = new Vector3(peopleImage.transform.position.x, peopleImage.transform.position.y + 800, 660);

		// Gives each button the camera it uses for hit testing; the tag lookup is repeated once
		// per tab.
		peopleTab.GetComponent<tk2dButton>().viewCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		shopsTab.GetComponent<tk2dButton>().viewCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		specialTab.GetComponent<tk2dButton>().viewCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();

		// Announces the people tab as the starting selection without moving anything. The scene
		// must therefore already show that tab and image in front.
		EventsManager.OnPhotobookSelection("normal");
	}

	/// <summary>
	/// Puts the people tab and image forward; the shop and special tabs and images go to the shared
	/// back positions.
	/// </summary>
	void OnPeopleTab()
	{
		AudioController.Play("button_select");

		peopleTab.transform.position = frontTabPos;
		shopsTab.transform.position = backTabPos;
		specialTab.transform.position = backTabPos;

		shopImage.transform.position = backImagePos;
		peopleImage.transform.position = frontImagePos;
		specialImage.transform.position = backImagePos;

		// The people tab reports itself as "normal", the same word used by the normals array and
		// the handlers below.
		EventsManager.OnPhotobookSelection("normal");
	}

	/// <summary>
	/// Mirrors OnPeopleTab with the shop tab and image in front, and reports "shop".
	/// </summary>
	void OnShopsTab()
	{
		AudioController.Play("button_select");

		peopleTab.transform.position = backTabPos;
		shopsTab.transform.position = frontTabPos;
		specialTab.transform.position = backTabPos;

		shopImage.transform.position = frontImagePos;
		peopleImage.transform.position = backImagePos;
		specialImage.transform.position = backImagePos;
		
		EventsManager.OnPhotobookSelection("shop");
	}

	/// <summary>
	/// Mirrors OnPeopleTab with the special tab and image in front, and reports "special".
	/// </summary>
	void OnSpecialTab()
	{
		AudioController.Play("button_select");

		peopleTab.transform.position = backTabPos;
		shopsTab.transform.position = backTabPos;
		specialTab.transform.position = frontTabPos;

		shopImage.transform.position = backImagePos;
		peopleImage.transform.position = backImagePos;
		specialImage.transform.position = frontImagePos;
		
		EventsManager.OnPhotobookSelection("special");
	}

	void OnShop1Press()
	{
		// Only y is animated, so the shop selector keeps its x and moves up and down a column,
		// taking 0.5 seconds.
		iTween.MoveTo(shopSelector, iTween.Hash("y", shops[0].transform.position.y, "time", 0.5f));
		
		// Shop items only change the sprite. The name and description texts keep whatever a people
		// or special item last wrote.
		shopImage.GetComponent<tk2dSprite>().spriteId = shopImage.GetComponent<tk2dSprite>().GetSpriteIdByName("shop_1");
	}
	
	/// <summary>
	/// Same as OnShop1Press, using shops[1] and the "shop_2" sprite.
	/// </summary>
	void OnShop2Press()
	{
		iTween.MoveTo(shopSelector, iTween.Hash("y", shops[1].transform.position.y, "time", 0.5f));
		
		shopImage.GetComponent<tk2dSprite>().spriteId = shopImage.GetComponent<tk2dSprite>().GetSpriteIdByName("shop_2");
	}
	
	void OnShop3Press()
	{
		iTween.MoveTo(shopSelector, iTween.Hash("y", shops[2].transform.position.y, "time", 0.5f));
		
		shopImage.GetComponent<tk2dSprite>().spriteId = shopImage.GetComponent<tk2dSprite>().GetSpriteIdByName("shop_3");
	}
	
	/// <summary>
	/// Each OnShopNPress uses shops[N-1] and the sprite "shop_N".
	/// </summary>
	void OnShop4Press()
	{
		iTween.MoveTo(shopSelector, iTween.Hash("y", shops[3].transform.position.y, "time", 0.5f));
		
		shopImage.GetComponent<tk2dSprite>().spriteId = shopImage.GetComponent<tk2dSprite>().GetSpriteIdByName("shop_4");
	}
	
	void OnShop5Press()
	{
		iTween.MoveTo(shopSelector, iTween.Hash("y", shops[4].transform.position.y, "time", 0.5f));
		
		shopImage.GetComponent<tk2dSprite>().spriteId = shopImage.GetComponent<tk2dSprite>().GetSpriteIdByName("shop_5");
	}

	/// <summary>
	/// Each OnNormalNPress uses normals[N-1] and one word for the sprite name and for the
	/// "&lt;word&gt;Desc" and "&lt;word&gt;Name" localization keys.
	/// </summary>
	void OnNormal1Press()
	{
		// Animates both x and y over 0.5 seconds, because the people markers form a grid rather
		// than a column.
		iTween.MoveTo(normalSelector, iTween.Hash("x", normals[0].transform.position.x, "y", normals[0].transform.position.y, "time", 0.5f));
		
		peopleImage.GetComponent<tk2dSprite>().spriteId = peopleImage.GetComponent<tk2dSprite>().GetSpriteIdByName("girl");
		
		// Localized strings store line breaks as the two characters backslash and n, so Replace
		// turns them into real newlines before display.
		descriptionText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("girlDesc").Replace("\\n", "\n");
		// tk2dTextMesh only rebuilds its mesh on Commit, so without this call the new text would
		// not appear.
		descriptionText.GetComponent<tk2dTextMesh>().Commit();
		
		nameText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("girlName").Replace("\\n", "\n");
		nameText.GetComponent<tk2dTextMesh>().Commit();
	}
	
	/// <summary>
	/// normals[1] with the word "boy".
	/// </summary>
	void OnNormal2Press()
	{
		iTween.MoveTo(normalSelector, iTween.Hash("x", normals[1].transform.position.x, "y", normals[1].transform.position.y, "time", 0.5f));
		
		peopleImage.GetComponent<tk2dSprite>().spriteId = peopleImage.GetComponent<tk2dSprite>().GetSpriteIdByName("boy");
		
		descriptionText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("boyDesc").Replace("\\n", "\n");
		descriptionText.GetComponent<tk2dTextMesh>().Commit();
		
		nameText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("boyName").Replace("\\n", "\n");
		nameText.GetComponent<tk2dTextMesh>().Commit();
	}
	
	void OnNormal3Press()
	{
		iTween.MoveTo(normalSelector, iTween.Hash("x", normals[2].transform.position.x, "y", normals[2].transform.position.y, "time", 0.5f));
		
		peopleImage.GetComponent<tk2dSprite>().spriteId = peopleImage.GetComponent<tk2dSprite>().GetSpriteIdByName("woman");
		
		descriptionText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("womanDesc").Replace("\\n", "\n");
		descriptionText.GetComponent<tk2dTextMesh>().Commit();
		
		nameText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("womanName").Replace("\\n", "\n");
		nameText.GetComponent<tk2dTextMesh>().Commit();
	}
	
	void OnNormal4Press()
	{
		iTween.MoveTo(normalSelector, iTween.Hash("x", normals[3].transform.position.x, "y", normals[3].transform.position.y, "time", 0.5f));
		
		peopleImage.GetComponent<tk2dSprite>().spriteId = peopleImage.GetComponent<tk2dSprite>().GetSpriteIdByName("man");
		
		descriptionText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("manDesc").Replace("\\n", "\n");
		descriptionText.GetComponent<tk2dTextMesh>().Commit();
		
		nameText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("manName").Replace("\\n", "\n");
		nameText.GetComponent<tk2dTextMesh>().Commit();
	}
	
	/// <summary>
	/// normals[4] with the word "granma".
	/// </summary>
	void OnNormal5Press()
	{
		iTween.MoveTo(normalSelector, iTween.Hash("x", normals[4].transform.position.x, "y", normals[4].transform.position.y, "time", 0.5f));
		
		peopleImage.GetComponent<tk2dSprite>().spriteId = peopleImage.GetComponent<tk2dSprite>().GetSpriteIdByName("granma");
		
		descriptionText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("granmaDesc").Replace("\\n", "\n");
		descriptionText.GetComponent<tk2dTextMesh>().Commit();

		nameText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("granmaName").Replace("\\n", "\n");
		nameText.GetComponent<tk2dTextMesh>().Commit();
	}
	
	/// <summary>
	/// normals[5], the highest index used in the normals array.
	/// </summary>
	void OnNormal6Press()
	{
		iTween.MoveTo(normalSelector, iTween.Hash("x", normals[5].transform.position.x, "y", normals[5].transform.position.y, "time", 0.5f));
		
		peopleImage.GetComponent<tk2dSprite>().spriteId = peopleImage.GetComponent<tk2dSprite>().GetSpriteIdByName("grampa");
		
		descriptionText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("grampaDesc").Replace("\\n", "\n");
		descriptionText.GetComponent<tk2dTextMesh>().Commit();

		nameText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("grampaName").Replace("\\n", "\n");
		nameText.GetComponent<tk2dTextMesh>().Commit();
	}
	
	/// <summary>
	/// The special handlers follow the people pattern but drive specialSelector and specialImage.
	/// They write to the same two text objects.
	/// </summary>
	void OnSpecial1Press()
	{
		iTween.MoveTo(specialSelector, iTween.Hash("x", specials[0].transform.position.x, "y", specials[0].transform.position.y, "time", 0.5f));
		
		specialImage.GetComponent<tk2dSprite>().spriteId = specialImage.GetComponent<tk2dSprite>().GetSpriteIdByName("monk");
		
		descriptionText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("monkDesc").Replace("\\n", "\n");
		descriptionText.GetComponent<tk2dTextMesh>().Commit();
		
		nameText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("monkName").Replace("\\n", "\n");
		nameText.GetComponent<tk2dTextMesh>().Commit();
	}
	
	void OnSpecial2Press()
	{
		iTween.MoveTo(specialSelector, iTween.Hash("x", specials[1].transform.position.x, "y", specials[1].transform.position.y, "time", 0.5f));
		
		specialImage.GetComponent<tk2dSprite>().spriteId = specialImage.GetComponent<tk2dSprite>().GetSpriteIdByName("tourist");
		
		descriptionText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("touristDesc").Replace("\\n", "\n");
		descriptionText.GetComponent<tk2dTextMesh>().Commit();
		
		nameText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("touristName").Replace("\\n", "\n");
		nameText.GetComponent<tk2dTextMesh>().Commit();
	}
	
	void OnSpecial3Press()
	{
		iTween.MoveTo(specialSelector, iTween.Hash("x", specials[2].transform.position.x, "y", specials[2].transform.position.y, "time", 0.5f));
		
		specialImage.GetComponent<tk2dSprite>().spriteId = specialImage.GetComponent<tk2dSprite>().GetSpriteIdByName("yakuza");
		
		descriptionText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("yakuzaDesc").Replace("\\n", "\n");
		descriptionText.GetComponent<tk2dTextMesh>().Commit();
		
		nameText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("yakuzaName").Replace("\\n", "\n");
		nameText.GetComponent<tk2dTextMesh>().Commit();
	}
	
	void OnSpecial4Press()
	{
		// specials[3] with the word "sumo".
		iTween.MoveTo(specialSelector, iTween.Hash("x", specials[3].transform.position.x, "y", specials[3].transform.position.y, "time", 0.5f));
		
		specialImage.GetComponent<tk2dSprite>().spriteId = specialImage.GetComponent<tk2dSprite>().GetSpriteIdByName("sumo");
		
		descriptionText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("sumoDesc").Replace("\\n", "\n");
		descriptionText.GetComponent<tk2dTextMesh>().Commit();
		
		nameText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("sumoName").Replace("\\n", "\n");
		nameText.GetComponent<tk2dTextMesh>().Commit();
	}
	
	void OnSpecial5Press()
	{
		iTween.MoveTo(specialSelector, iTween.Hash("x", specials[4].transform.position.x, "y", specials[4].transform.position.y, "time", 0.5f));
		
		specialImage.GetComponent<tk2dSprite>().spriteId = specialImage.GetComponent<tk2dSprite>().GetSpriteIdByName("idol");
		
		descriptionText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("idolDesc").Replace("\\n", "\n");
		descriptionText.GetComponent<tk2dTextMesh>().Commit();
		
		nameText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("idolName").Replace("\\n", "\n");
		nameText.GetComponent<tk2dTextMesh>().Commit();
	}
	
	void OnSpecial6Press()
	{
		iTween.MoveTo(specialSelector, iTween.Hash("x", specials[5].transform.position.x, "y", specials[5].transform.position.y, "time", 0.5f));
		
		specialImage.GetComponent<tk2dSprite>().spriteId = specialImage.GetComponent<tk2dSprite>().GetSpriteIdByName("bodyguard");
		
		descriptionText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("bodyguardDesc").Replace("\\n", "\n");
		descriptionText.GetComponent<tk2dTextMesh>().Commit();
		
		nameText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("bodyguardName").Replace("\\n", "\n");
		nameText.GetComponent<tk2dTextMesh>().Commit();
	}
	
	void OnSpecial7Press()
	{
		// specials[6] with the word "sis".
		iTween.MoveTo(specialSelector, iTween.Hash("x", specials[6].transform.position.x, "y", specials[6].transform.position.y, "time", 0.5f));
		
		specialImage.GetComponent<tk2dSprite>().spriteId = specialImage.GetComponent<tk2dSprite>().GetSpriteIdByName("sis");
		
		descriptionText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("sisDesc").Replace("\\n", "\n");
		descriptionText.GetComponent<tk2dTextMesh>().Commit();
		
		nameText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("sisName").Replace("\\n", "\n");
		nameText.GetComponent<tk2dTextMesh>().Commit();
	}
	
	void OnSpecial8Press()
	{
		iTween.MoveTo(specialSelector, iTween.Hash("x", specials[7].transform.position.x, "y", specials[7].transform.position.y, "time", 0.5f));
		
		specialImage.GetComponent<tk2dSprite>().spriteId = specialImage.GetComponent<tk2dSprite>().GetSpriteIdByName("mario");
		
		descriptionText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("marioDesc").Replace("\\n", "\n");
		descriptionText.GetComponent<tk2dTextMesh>().Commit();
		
		nameText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("marioName").Replace("\\n", "\n");
		nameText.GetComponent<tk2dTextMesh>().Commit();
	}
	
	void OnSpecial9Press()
	{
		iTween.MoveTo(specialSelector, iTween.Hash("x", specials[8].transform.position.x, "y", specials[8].transform.position.y, "time", 0.5f));
		
		specialImage.GetComponent<tk2dSprite>().spriteId = specialImage.GetComponent<tk2dSprite>().GetSpriteIdByName("john");
		
		descriptionText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("johnDesc").Replace("\\n", "\n");
		descriptionText.GetComponent<tk2dTextMesh>().Commit();
		
		nameText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("johnName").Replace("\\n", "\n");
		nameText.GetComponent<tk2dTextMesh>().Commit();
	}
	
	/// <summary>
	/// specials[9], the highest index used, which is why specials needs ten entries.
	/// </summary>
	void OnSpecial10Press()
	{
		iTween.MoveTo(specialSelector, iTween.Hash("x", specials[9].transform.position.x, "y", specials[9].transform.position.y, "time", 0.5f));
		
		specialImage.GetComponent<tk2dSprite>().spriteId = specialImage.GetComponent<tk2dSprite>().GetSpriteIdByName("ghost");
		
		descriptionText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("ghostDesc").Replace("\\n", "\n");
		descriptionText.GetComponent<tk2dTextMesh>().Commit();
		
		nameText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("ghostName").Replace("\\n", "\n");
		nameText.GetComponent<tk2dTextMesh>().Commit();
	}

	
	/* Restore game from background */
	void OnApplicationPause(bool pauseStatus)
	{
		// Unity passes false when the application regains focus after a pause, and only that case
		// is forwarded. Going to the background (true) does nothing here.
		if (!pauseStatus) {
			EventsManager.OnReturnFromPause();
		}
	}

}
