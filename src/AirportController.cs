/*
 * Makes this object a tappable button that opens the extra-level dialog, and opens that dialog by
 * itself at start when the level shop was requested for a chapter not yet unlocked. Mouse and
 * touch press and release arrive as Gesture events. Each one is tested with a raycast from the
 * main camera against this object's collider. Dialog open and close events keep dialogIsShowing
 * current, so no press registers while a level dialog is up.
 */
using UnityEngine;

public class AirportController : MonoBehaviour {
	
	private bool dialogIsShowing;
	private bool buttonIsPressed;
	
	void OnEnable() {
		Gesture.onMouse1DownE += Pressed;
		Gesture.onTouchDownE += Pressed;
		
		Gesture.onMouse1UpE += Unpressed;
		Gesture.onTouchUpE += Unpressed;
		
		EventsManager.onLevelDialogOpenE += OnDialogOpen;
		EventsManager.onLevelDialogCloseE += OnDialogClose;
	}
	
	void OnDisable() {
		Gesture.onMouse1DownE -= Pressed;
		Gesture.onTouchDownE -= Pressed;
		
		Gesture.onMouse1UpE -= Unpressed;
		Gesture.onTouchUpE -= Unpressed;
		
		EventsManager.onLevelDialogOpenE -= OnDialogOpen;
		EventsManager.onLevelDialogCloseE -= OnDialogClose;
	}
	
	void Start () {
		// open dialog if purchasing 
		if (LevelData.Instance.goToLevelShop 
			&& !GameData.Instance.unlockedChapters[LevelData.Instance.chapter]
			&& !dialogIsShowing) 
		{
			GameObject extraLevelPrefab = Resources.Load("WorldMap/ExtraLevelDialog") as GameObject;
			Vector3 levelLocation = new Vector3(0, 0, 100);
			
			GameObject levelObj = Instantiate(extraLevelPrefab, levelLocation, gameObject.transform.rotation) as GameObject;
			
			// Raising the open event also sets this object's dialogIsShowing through OnDialogOpen,
			// which blocks further presses until the close event arrives.
			EventsManager.OnLevelDialogOpen();
		}
	}

	void OnDialogOpen() {
		dialogIsShowing = true;
	}
	
	void OnDialogClose() {
		dialogIsShowing = false;
	}
	
	void Pressed (Vector2 pos) {
        Ray ray = Camera.main.ScreenPointToRay (pos);
        RaycastHit hit;
        if (Physics.Raycast (ray, out hit)
			&& hit.collider.gameObject == gameObject
			&& !dialogIsShowing)
		{
			buttonIsPressed = true;
			// Pressing shrinks the button to 0.85, and a release after a press sets it back to
			// 0.8.
			gameObject.transform.localScale = new Vector3(0.85f, 0.85f, 1);
		}
	}
	
	void Unpressed (Vector2 pos) {
		Ray ray = Camera.main.ScreenPointToRay (pos);
		
		// The scale is restored on any release that follows a press, even one off the object, but
		// the dialog opens only if the release also lands here.
		if (buttonIsPressed)
		{
			gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 1);
		}
		
        RaycastHit hit;
        // Any release ends the press, so a later release without a press opens nothing.
        if (Physics.Raycast (ray, out hit)
			&& hit.collider.gameObject == gameObject
			&& !dialogIsShowing
			&& buttonIsPressed)
		{
			AudioController.Play("button_next");
			GameObject extraLevelPrefab = Resources.Load("WorldMap/ExtraLevelDialog") as GameObject;
			Vector3 levelLocation = new Vector3(0, 0, 100);
			
			GameObject levelObj = Instantiate(extraLevelPrefab, levelLocation, gameObject.transform.rotation) as GameObject;
			buttonIsPressed = false;
			
			EventsManager.OnLevelDialogOpen();
		}
		buttonIsPressed = false;
	}	
}
