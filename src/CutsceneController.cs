using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Drives one chapter of dialogue: each press either finishes the letter-by-letter typing at once
/// or advances to the next entry, and after the last entry loads the loading screen.
/// </summary>
public class CutsceneController : MonoBehaviour {
	// dialogList represents the dialog and scenes from the XML
	private List<Dictionary<string,string>> dialogList;
	public int sceneOrder; // which chapter are we on
	public int dialogOrder; // which dialog are we on
	
	public GameObject background; // background of the scene
	public GameObject character1; // first (left) character
	public GameObject character2; // second (right) character
	public GameObject name1; // name of the first character
	public GameObject name2; // name of the second character
	public GameObject dialogBox; // dialog box
	public GameObject dialogText; // dialog composition
	/// <summary>
	/// Seconds per letter; a 100-letter line takes about one second to type out.
	/// </summary>
	private float coroutineTime = 0.01f; // pause between each letter for the text

	private bool textIsRunning = false;
	private Dictionary<string,string> dialogDict;

	//////////////////
	// pressed down //
	//////////////////
	void OnEnable() {
		// Only the release of a press or touch is used, so holding down does not advance the
		// dialogue.
		Gesture.onMouse1UpE += Unpressed;
		Gesture.onTouchUpE += Unpressed;
	}
	
	void OnDisable() {
		Gesture.onMouse1UpE -= Unpressed;
		Gesture.onTouchUpE -= Unpressed;
	}
	
	void Unpressed(Vector2 pos) {
		// A press while typing is still running only completes the current line; it never skips
		// ahead to the next one.
		if (textIsRunning) {
			// Clearing the flag ends the typing coroutine on its next pass, so it cannot write
			// over the full text set below.
			textIsRunning = false;
			// Must build the same string as TextType so that the skipped-to text matches what the
			// typing would have ended on.
			string final = Localization.instance.Get(dialogDict["text"]).Replace("\\n", "\n");
			// "\title" in the localized text is replaced by the player character's first name for
			// the current gender.
			final = final.Replace("\\title", Localization.instance.Get(SingletonMonoBehaviour<GameData>.Instance.charGender + "FirstName"));

			dialogText.GetComponent<tk2dTextMesh>().text = final;
	        dialogText.GetComponent<tk2dTextMesh>().Commit();
		} else {
			// get next dialogue
			if (dialogOrder < dialogList.Count - 1) {
				// dialogOrder starts from its serialized value in Start, so it must be a valid
				// index into this chapter's list.
				dialogOrder++;
				SetDialog(dialogOrder);
			}
			// or move on to the loading screen
			else {
				Application.LoadLevel("RCLoadingScreen");
			}
		}
	}
	
	// Use this for initialization
	void Start () {
		// which chapter
		sceneOrder = SingletonMonoBehaviour<LevelData>.Instance.chapter;
		
		// get specific scene (chapter)
		dialogList = SingletonMonoBehaviour<LoadXmlData>.Instance.dialogData[sceneOrder];
		
		// set first dialog
		SetDialog(dialogOrder);
	}
	
	// set individual dialogue
	void SetDialog(int dialogId) {
		// a particular dialogue given its ID
		dialogDict = dialogList[dialogId];

		// Temp values of the dialog object, will get animation ID later
		string chara1 = string.Empty;
		string chara2 = string.Empty;

		// set background
		background.GetComponent<tk2dSprite>().spriteId = background.GetComponent<tk2dSprite>().GetSpriteIdByName(dialogDict["bg"]);
		// Everything is switched back on first so that a "none" in the previous entry does not
		// leave a slot hidden.
		character1.active = true;
		character2.active = true;
		name1.active = true;
		name2.active = true;
		// set character 1
		if (dialogDict["char1"] == "none"){
			character1.active = false;
			name1.active = false;
		} else if (dialogDict["char1"] == "main") { // player character
			chara1 = SingletonMonoBehaviour<GameData>.Instance.charGender; // boy or girl
		} else if (dialogDict["char1"] == "lover") {
			// "lover" always picks the opposite gender of the player character, with a "young"
			// prefix.
			chara1 = (SingletonMonoBehaviour<GameData>.Instance.charGender == "boy") ? "younggirl" : "youngboy";
		} else {
			chara1 = dialogDict["char1"];
		}
		// set character 2
		if (dialogDict["char2"] == "none"){
			character2.active = false;
			name2.active = false;
		} else if (dialogDict["char2"] == "main") { // player character
			chara2 = SingletonMonoBehaviour<GameData>.Instance.charGender; // boy or girl
		} else if (dialogDict["char2"] == "lover") {
			chara2 = (SingletonMonoBehaviour<GameData>.Instance.charGender == "boy") ? "younggirl" : "youngboy";
		} else {
			chara2 = dialogDict["char2"];
		}
		
		// character animations
		string charAnim1 = chara1 + "_" + dialogDict["emo1"];
		// Sprite names are built as character plus emotion, for example "girl_happy"; for a "none"
		// slot this gives "_" plus the emotion.
		string charAnim2 = chara2 + "_" + dialogDict["emo2"];

		// set characters
		character1.GetComponent<tk2dSprite>().spriteId = character1.GetComponent<tk2dSprite>().GetSpriteIdByName(charAnim1);
		character2.GetComponent<tk2dSprite>().spriteId = character2.GetComponent<tk2dSprite>().GetSpriteIdByName(charAnim2);
		// which side the character is on, left to right = negative to positive
		if (dialogDict["pos"] == "right") {
			// The box is mirrored with the X scale: positive for the right speaker, negative for
			// the left.
			dialogBox.GetComponent<tk2dSprite>().scale = new Vector3(1f, 1f, 1f);
			// Only the speaker's name is shown; the other name plate is hidden whatever char1 or
			// char2 says.
			name1.active = false;
			if (name2.active) {
				name2.GetComponent<tk2dTextMesh>().text = Localization.instance.Get(chara2 + "FirstName");
		        name2.GetComponent<tk2dTextMesh>().Commit();
			}
			// The listener is greyed out and the speaker is drawn at full colour.
			character1.GetComponent<tk2dSprite>().color = Color.grey;
			character2.GetComponent<tk2dSprite>().color = Color.white;
		} else {
			dialogBox.GetComponent<tk2dSprite>().scale = new Vector3(-1f, 1f, 1f);
			name2.active = false;
			if (name1.active) {
				name1.GetComponent<tk2dTextMesh>().text = Localization.instance.Get(chara1 + "FirstName");
		        name1.GetComponent<tk2dTextMesh>().Commit();
			}
			character1.GetComponent<tk2dSprite>().color = Color.white;
			character2.GetComponent<tk2dSprite>().color = Color.grey;
		}
		// run text type effect
		CoroutineManager.StartCoroutine(TextType());
	}

	/// <summary>
	/// Types the localized line one letter per tick, plays a sound for each letter, and stops when
	/// the text runs out or when the flag is cleared from outside.
	/// </summary>
	IEnumerator TextType() {
		textIsRunning = true;
		string originalText = Localization.instance.Get(dialogDict["text"]).Replace("\\n", "\n");
		originalText = originalText.Replace("\\title", Localization.instance.Get(SingletonMonoBehaviour<GameData>.Instance.charGender + "FirstName"));
		string text = string.Empty;
				
		// let this run the whole time
		while (textIsRunning) {
			// of we've completed the entire original text, move on
			if (originalText.Length == 0) {
				// An empty text ends the loop after a single wait, leaving the box blank.
				textIsRunning = false;
			}
			// otherwise, keep string building
			else {
				AudioController.Play("dialog_sound");
				// Only one character is moved across per tick, so "\n" has already been turned
				// into a real newline and counts as a single letter.
				text += originalText.Substring(0,1);
				Debug.Log(text);
				
				// update text
				dialogText.GetComponent<tk2dTextMesh>().text = text;
		        dialogText.GetComponent<tk2dTextMesh>().Commit();
				
				// remove letter from original
				originalText = originalText.Remove(0,1);
				Debug.Log("original text " + originalText);
			}
			// run at coroutine preset speed
			yield return new CoroutineManager.WaitForSeconds(coroutineTime);
		}
	}
	
	/// <summary>
	/// Clears the flag so that a typing coroutine still running stops instead of writing into a
	/// scene that is being unloaded.
	/// </summary>
	void OnSkip() {
		AudioController.Play("button_next");
		textIsRunning = false;
		Application.LoadLevel("RCLoadingScreen");
	}
}
