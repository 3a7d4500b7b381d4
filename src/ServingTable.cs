/*
 * Lets the player place an empty bowl on this serving table and drag it off again, scaling the
 * bowl with the cursor's height. Gesture and EventsManager handlers are subscribed in OnEnable and
 * removed in OnDisable. theBowl is set when a tagged bowl enters the table's trigger, and the bowl
 * snaps onto the table when the empty-bowl drag ends inside the trigger. Drag handlers follow one
 * gesture by its index, and during the tutorial every input handler is ignored until
 * soupHasDragged is set. LevelController.bowlIsReady marks a placed bowl and stops another bowl
 * from being adopted.
 */
using UnityEngine;

public class ServingTable : MonoBehaviour
{
	public GameObject theBowl;
	public GameObject bowlShadow;
	public bool isDraggingBowl;
	
	private LevelController lvlController;	

	/// <summary>
	/// Set by the trigger callbacks; OnEmptyBowlDragEnd places the bowl only while it is true.
	/// </summary>
	private bool tableTriggerEntered;
	private int bowlDragIndex = -1; //unique for each gestures

	// Use this for initialization
	void Awake()
	{
		// LevelController on the object tagged GameController, cached for the trigger handlers and
		// for placing the bowl.
		lvlController = GameObject.FindGameObjectWithTag("GameController").GetComponent<LevelController>();
	}

	void OnEnable()
	{
		Gesture.onMouse1DownE += Pressed;
		Gesture.onTouchDownE += Pressed;
		Gesture.onMouse1UpE += Unpressed;
		Gesture.onTouchUpE += Unpressed;

		Gesture.onDraggingStartE += OnDraggingStart;
		Gesture.onDraggingE += OnDragging;
		Gesture.onDraggingEndE += OnDraggingEnd;

		EventsManager.onShowBowlShadowE += OnShowBowlShadow;
		EventsManager.onHideBowlShadowE += OnHideBowlShadow;

		EventsManager.onEmptyBowlDragEndE += OnEmptyBowlDragEnd;
		EventsManager.onBowlDestroyedE += OnBowlDestroyed;
		EventsManager.onTrashCanPressedE += OnTrashCanPressed;
	}

	void OnDisable()
	{	
		Gesture.onMouse1DownE -= Pressed;
		Gesture.onTouchDownE -= Pressed;
		Gesture.onMouse1UpE -= Unpressed;
		Gesture.onTouchUpE -= Unpressed;

		Gesture.onDraggingStartE -= OnDraggingStart;
		Gesture.onDraggingE -= OnDragging;
		Gesture.onDraggingEndE -= OnDraggingEnd;

		EventsManager.onShowBowlShadowE -= OnShowBowlShadow;
		EventsManager.onHideBowlShadowE -= OnHideBowlShadow;

		EventsManager.onEmptyBowlDragEndE -= OnEmptyBowlDragEnd;
		EventsManager.onBowlDestroyedE -= OnBowlDestroyed;
		EventsManager.onTrashCanPressedE -= OnTrashCanPressed;
	}

	void OnShowBowlShadow()
	{
		bowlShadow.active = true;
	}

	void OnHideBowlShadow()
	{
		bowlShadow.active = false;
	}

	void Pressed(Vector2 pos)
	{
		Ray ray = Camera.main.ScreenPointToRay(pos);

		if (theBowl && (!SingletonMonoBehaviour<LevelController>.Instance.isTutorial || SingletonMonoBehaviour<TutorialController>.Instance.soupHasDragged))
		{
			RaycastHit hit;

			// Only a press that hits the bowl itself while it sits on the table moves it to the
			// cursor, 245 units in front of the camera.
			if (Physics.Raycast(ray, out hit, Mathf.Infinity) && theBowl.GetComponent<Bowl>().bowlOnTable && hit.collider.gameObject == theBowl )		
			{
				Vector3 cursorPos_B = Camera.main.ScreenToWorldPoint(new Vector3(pos.x, pos.y, 245f));
				theBowl.transform.position = cursorPos_B;
			}
		}
	}

	void Unpressed(Vector2 pos)
	{
		if (theBowl && (!SingletonMonoBehaviour<LevelController>.Instance.isTutorial || SingletonMonoBehaviour<TutorialController>.Instance.soupHasDragged))
		{
			// A press that ends without a drag puts the bowl back on its table spot and shows the
			// shadow again.
			if (!isDraggingBowl && theBowl.GetComponent<Bowl>().bowlOnTable)
			{
				theBowl.transform.position = theBowl.GetComponent<Bowl>().bowlPositionOnTable;
				bowlShadow.active = true;
			}
		}
	}

	void OnDraggingStart(DragInfo dragInfo)
	{
		if(theBowl && (!SingletonMonoBehaviour<LevelController>.Instance.isTutorial || SingletonMonoBehaviour<TutorialController>.Instance.soupHasDragged))
		{
			// Drags are also refused while the tray is open or the game is paused.
			if(!SingletonMonoBehaviour<LevelController>.Instance.trayIsOpened && !SingletonMonoBehaviour<LevelController>.Instance.gameIsPaused)
			{
				Ray ray = Camera.main.ScreenPointToRay(dragInfo.pos);
				
				RaycastHit hit;
				
				if (Physics.Raycast(ray, out hit, Mathf.Infinity) && theBowl.GetComponent<Bowl>().bowlOnTable && hit.collider.gameObject == theBowl )
				{
					ObjToCursor(dragInfo);
					// Remembering the gesture index makes the other drag handlers ignore any other
					// finger.
					bowlDragIndex = dragInfo.index;
					isDraggingBowl = true;
					bowlShadow.active = false;
				}
			}
		}
	}

	void OnDragging(DragInfo dragInfo)
	{
		if(theBowl && (!SingletonMonoBehaviour<LevelController>.Instance.isTutorial ||
		              SingletonMonoBehaviour<TutorialController>.Instance.soupHasDragged))
		{
			if (!SingletonMonoBehaviour<LevelController>.Instance.trayIsOpened &&
			    !SingletonMonoBehaviour<LevelController>.Instance.gameIsPaused && isDraggingBowl &&
			    dragInfo.index == bowlDragIndex && theBowl.GetComponent<Bowl>().bowlOnTable)
			{
				ObjToCursor(dragInfo);
				ScaleObj(dragInfo);
			}
		}
	}

	void OnDraggingEnd(DragInfo dragInfo)
	{
		if(theBowl && (!SingletonMonoBehaviour<LevelController>.Instance.isTutorial || SingletonMonoBehaviour<TutorialController>.Instance.soupHasDragged))
		{
			// Only the gesture that started the drag can end it. Resetting the index to -1 means
			// no gesture matches until a new drag starts on the bowl.
			if (isDraggingBowl && dragInfo.index == bowlDragIndex)
			{
				EventsManager.OnFoodDragEnd();
				
				isDraggingBowl = false;
				bowlDragIndex = -1;
			}	
		}
	}

	void ObjToCursor(DragInfo dragInfo)
	{
		Vector3 newObjPosition_B = Camera.main.ScreenToWorldPoint(new Vector3(dragInfo.pos.x, dragInfo.pos.y, 245f));
		
		if(theBowl != null)
		{
			theBowl.transform.position = newObjPosition_B;
		}
	}

	void ScaleObj(DragInfo dragInfo)
	{
		Vector3 cursorPos_B = Camera.main.ScreenToWorldPoint(new Vector3(dragInfo.pos.x, dragInfo.pos.y, 245f)); 
		
		// The extra scale grows as the cursor's world y drops below 70 and is clamped to 0–0.5.
		// For example, y = -50 gives (70 + 50) / 240 * 0.5 = 0.25; y at or above 70 gives 0, and y
		// at or below -170 gives 0.5.
		float bowlRelPos_B = 70 - cursorPos_B.y;
		
		float bowlScaler_B = bowlRelPos_B / 240 * 0.5f;;
		
		bowlScaler_B = Mathf.Clamp(bowlScaler_B, 0, 0.5f);

		float[] bowlSize = {1f, 0.95f, 0.9f, 0.85f, 0.8f, 0.8f, 0.8f} ;

		// LevelData's chapter must be 0 to 6 to index bowlSize. Chapter 2 gives 0.5 * 0.9 = 0.45,
		// so at y = -50 the bowl is scaled to 0.7.
		float baseBowlSize_B = 0.5f * bowlSize[SingletonMonoBehaviour<LevelData>.Instance.chapter];

		theBowl.transform.localScale = new Vector3(baseBowlSize_B + bowlScaler_B ,baseBowlSize_B + bowlScaler_B, 1);
	}

	void OnBowlDestroyed()
	{
		SingletonMonoBehaviour<LevelController>.Instance.bowlIsReady = false;
	}

	void OnTrashCanPressed()
	{
		// Only a bowl already placed on the table can be trashed. Its ingredientPriceInBowl goes
		// out as recycle money before the bowl is destroyed, and clearing bowlIsReady lets the
		// trigger adopt the next bowl.
		if(SingletonMonoBehaviour<LevelController>.Instance.bowlIsReady && theBowl)
		{
			SingletonMonoBehaviour<LevelController>.Instance.bowlIsReady = false;
			EventsManager.OnGiveRecycleMoney(theBowl.GetComponent<Bowl>().ingredientPriceInBowl);
			OnHideBowlShadow();
			Destroy(theBowl);
		}
	}

	void OnEmptyBowlDragEnd()
	{
		// Placement happens only if the bowl entered the trigger and had not left it when the drag
		// ended.
		if (tableTriggerEntered)
		{
			AudioController.Play("pop_subtle");
			Vector3 newBowlPosition;
			// The table spot is 40 units above the table and 1 unit lower on z. It is stored on
			// the Bowl so later releases return the bowl there.
			newBowlPosition = new Vector3(transform.position.x, transform.position.y + 40, transform.position.z - 1f);

			theBowl.gameObject.GetComponent<Bowl>().bowlPositionOnTable = newBowlPosition;
			theBowl.gameObject.transform.position = theBowl.gameObject.GetComponent<Bowl>().bowlPositionOnTable; //ngedrop bowl ke meja
			theBowl.GetComponent<Bowl>().isUsed = true;
			theBowl.GetComponent<Bowl>().bowlOnTable = true;
			lvlController.bowlIsReady = true;
			tableTriggerEntered = false;
			bowlShadow.active = true;

			// In level index 0 the placement is reported to the tutorial.
			if(SingletonMonoBehaviour<LevelData>.Instance.levelIndex == 0)
			{
				SingletonMonoBehaviour<TutorialController>.Instance.bowlHasDragged = true;
			}
		}
	}

	void OnTriggerEnter(Collider bowl)
	{
		Debug.Log("collider entered");
		// Once a bowl is ready, other bowls entering the trigger are ignored, so theBowl keeps
		// pointing at the placed one.
		if (bowl.tag == "Bowl" && !lvlController.bowlIsReady)
		{
			tableTriggerEntered = true;
			theBowl = bowl.gameObject;
		}
	}

	void OnTriggerExit(Collider bowl)
	{
		Debug.Log("collider exited");
		if (bowl.tag == "Bowl" && !lvlController.bowlIsReady)
		{
			tableTriggerEntered = false;
		}
	}
	
}
