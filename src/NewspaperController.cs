/*
 * Starts the game when this object is pressed: mouse and touch presses are raycast from the main
 * camera, and a hit on this object plays a sound, destroys it and raises OnStartGame.
 */
using UnityEngine;

public class NewspaperController : MonoBehaviour {
	
	void OnEnable () {
		Gesture.onMouse1DownE += Pressed;
		Gesture.onTouchDownE += Pressed;
	}

	void OnDisable () {
		Gesture.onMouse1DownE -= Pressed;
		Gesture.onTouchDownE -= Pressed;
	}
	
	void Pressed(Vector2 pos){
		Ray ray = Camera.main.ScreenPointToRay(pos);
		RaycastHit hit;
		if( Physics.Raycast(ray, out hit, Mathf.Infinity) ){
			if (hit.collider.gameObject == gameObject){
				AudioController.Play("newspaper-crunching");
				Destroy(gameObject);
				EventsManager.OnStartGame();
			}
		}
	}
}
