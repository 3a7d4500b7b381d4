/*
 * A press on this object's collider, when the game is not paused, puts a bowl into play: the
 * tagged scene bowl is reused if its sprite is hidden, otherwise objPlate is instantiated here. A
 * drag that starts while that press is held then moves the bowl under the pointer. On release the
 * bowl is placed in the sink and handed to DishesController and SinkController if SinkController
 * reports it entered the sink; otherwise its sprite is hidden, which frees it for the next press.
 * The gesture handlers are attached in OnEnable and detached in OnDisable.
 */
using UnityEngine;

public class BowlSpawner : MonoBehaviour {
	/////////////////////////////
	// instantiate a new plate //
	/////////////////////////////
	public GameObject objPlate;
	public GameObject bowl;
	bool slotIsPressed;
	bool isDraggingBowl;
	/// <summary>
	/// A value of -1 means no drag owns the bowl. OnDraggingStart stores the drag's index so that
	/// OnDragging and OnDraggingEnd react only to that pointer.
	/// </summary>
	int bowlDragIndex = -1;
	bool bowlIsCreated = false;
	
	// Use this for initialization
	void Start () {
		// The tagged bowl is looked up once here. SpawnBowl and OnDraggingEnd read it directly, so
		// the scene needs an object tagged Bowl.
		bowl = GameObject.FindGameObjectWithTag("Bowl");
	}
	
	void OnEnable() {
		Gesture.onMouse1DownE += Pressed;
		Gesture.onTouchDownE += Pressed;
		Gesture.onMouse1UpE += Unpressed;
		Gesture.onTouchUpE += Unpressed;
		Gesture.onDraggingStartE += OnDraggingStart;
		Gesture.onDraggingE += OnDragging;
		Gesture.onDraggingEndE += OnDraggingEnd;
	}
	
	void OnDisable() {
		Gesture.onMouse1DownE -= Pressed;
		Gesture.onTouchDownE -= Pressed;
		Gesture.onMouse1UpE -= Unpressed;
		Gesture.onTouchUpE -= Unpressed;
		Gesture.onDraggingStartE -= OnDraggingStart;
		Gesture.onDraggingE -= OnDragging;
		Gesture.onDraggingEndE -= OnDraggingEnd;
	}
	
	//////////////////
	// pressed down //
	//////////////////
	
	void Pressed(Vector2 pos)
	{
		Ray ray = Camera.main.ScreenPointToRay (pos);
		RaycastHit hit;
				
		// The raycast runs first so that hit is filled before its collider is read. Presses do
		// nothing while DishesController reports a pause, which it does during the loadout and
		// tutorial states.
		if(Physics.Raycast(ray, out hit, Mathf.Infinity) && hit.collider.gameObject == this.gameObject && !SingletonMonoBehaviour<DishesController>.Instance.gameIsPaused) {
			slotIsPressed = true;
			bowlIsCreated = true;
			SpawnBowl();
		}
	}
	
	void OnDraggingStart(DragInfo dragInfo) {
		// Pressed sets slotIsPressed and Unpressed clears it, so only a drag that starts while the
		// press on the slot is held picks up the bowl. Clearing it here stops a later drag from
		// grabbing the bowl again.
		if (slotIsPressed) {	
			ObjToCursor(dragInfo);
			bowlDragIndex = dragInfo.index;
			isDraggingBowl = true;
			slotIsPressed = false;
		}
	}
	
	void OnDragging(DragInfo dragInfo)
	{
		if (isDraggingBowl && dragInfo.index == bowlDragIndex) {
			ObjToCursor(dragInfo);
		}
	}
	
	void ObjToCursor(DragInfo dragInfo) {
		// follow mouse cursor
		Vector3 pos = Camera.main.ScreenToWorldPoint (new Vector3(dragInfo.pos.x, dragInfo.pos.y, 210f));
		if (bowl != null)
			bowl.transform.position = pos;
	}
	
	void OnDraggingEnd(DragInfo dragInfo)
	{
		if (isDraggingBowl && dragInfo.index == bowlDragIndex) {
			Vector3 pos;

			// move it to that spot
			if (SingletonMonoBehaviour<SinkController>.Instance.bowlEnteredSink) {
				pos = new Vector3 (0, -80f, 200f);
				bowl.transform.position = pos;
				SingletonMonoBehaviour<DishesController>.Instance.bowlInSink = true;
				SingletonMonoBehaviour<SinkController>.Instance.bowl = bowl;
				AudioController.Play("place_bowl");
			}
			// or put it back
			else {
				pos = new Vector3 (0, 0, 0);
				bowl.GetComponent<PlateController>().objSprite.GetComponent<MeshRenderer>().enabled = false;
			}
			isDraggingBowl = false;
			bowlDragIndex = -1;
		}
	}
	
	////////////////////
	// instantiate me //
	////////////////////
	
	void SpawnBowl()
	{
		// check for prefab, then disable
		bool justSpawned = false;
		// if second bowl tries to spawn, just swap
		if (!bowl.GetComponent<PlateController>().objSprite.GetComponent<MeshRenderer>().enabled && !justSpawned) {
			justSpawned = true;
			bowl.transform.position = this.gameObject.transform.position;
			bowl.GetComponent<PlateController>().objSprite.GetComponent<MeshRenderer>().enabled = true;
		}
		// instantiate if not available
		if (!justSpawned) {
			GameObject newPlate = Instantiate(objPlate, this.gameObject.transform.position, Quaternion.Euler(0, 0, 0)) as GameObject;
			newPlate.GetComponent<PlateController>().spawner = this.gameObject;
		}
	}
	
	void Unpressed(Vector2 pos) {
		slotIsPressed = false;
	}
}
