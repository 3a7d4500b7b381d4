/*
 * Shows the localized ending text and a main-character sprite chosen by the saved gender, and
 * allows leaving after five seconds.
 */
using UnityEngine;

public class EndingController : MonoBehaviour {
	
	public GameObject mainChar;
	public GameObject endingText;
	private bool canSkipEnding = false;
	
	// Use this for initialization
	void Start () {
		endingText.GetComponent<tk2dTextMesh>().text = Localization.instance.Get("EndingText");
		endingText.GetComponent<tk2dTextMesh>().Commit();
		
		
		// Any value other than "boy" gets the second sprite.
		if (SingletonMonoBehaviour<GameData>.Instance.charGender == "boy") {
			mainChar.GetComponent<tk2dSprite>().spriteId = mainChar.GetComponent<tk2dSprite>().GetSpriteIdByName("ending-main-1"); 
		} else {
			mainChar.GetComponent<tk2dSprite>().spriteId = mainChar.GetComponent<tk2dSprite>().GetSpriteIdByName("ending-main-2"); 
		}
	}

	void FixedUpdate() {
		// Measured from when this scene loaded.
		if (Time.timeSinceLevelLoad > 5) {
			canSkipEnding = true;
			endingText.active = true;
		}
	}

	/// <summary>
	/// Taps before the five-second mark are ignored; after it the RCWorldMap scene loads.
	/// </summary>
	void OnImageTap() {
		if (canSkipEnding) {
			Application.LoadLevel ("RCWorldMap");
		}
	}
}
