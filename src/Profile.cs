/*
 * Holds one save slot's summary values and writes them into five text meshes that are found by
 * name using the slot id as a suffix.
 */
using UnityEngine;

public class Profile : MonoBehaviour {
	public int id;
	public string chapter;
	public string money;
	public string diamond;
	public string star;
	public bool firstTimePlay;
	
	public void SetText () {

		// The scene must contain objects named with this id as a suffix, such as "ButtonTxt0" or
		// "StarsTxt2", or Find returns null. The id must be set before SetText is called.
		tk2dTextMesh txtProfile = GameObject.Find("ButtonTxt" + id).GetComponent<tk2dTextMesh>();
		tk2dTextMesh txtChapter = GameObject.Find("ChapterTxt" + id).GetComponent<tk2dTextMesh>();
		tk2dTextMesh txtMoney = GameObject.Find("MoneyTxt" + id).GetComponent<tk2dTextMesh>();
		tk2dTextMesh txtDiamond = GameObject.Find("DiamondTxt" + id).GetComponent<tk2dTextMesh>();
		tk2dTextMesh txtStars = GameObject.Find("StarsTxt" + id).GetComponent<tk2dTextMesh>();
		
		// Slots count from zero, so id 0 shows "Profile 1".
		txtProfile.text = "Profile " + (id + 1);
		txtProfile.Commit();
		
		txtChapter.text = "Chapter " + chapter;
		txtChapter.Commit();
		
		txtMoney.text = money;
		txtMoney.Commit();
		
		txtDiamond.text = diamond;
		txtDiamond.Commit();
				
		txtStars.text = star;
		txtStars.Commit();
	}
}
