/*
 * Runs one drink slot: it shows the stock, lets a press queue a new drink and lets a drag pull a
 * Drink object out of stock. Start either locks slots beyond the chapter's range or loads the
 * prefab and starts two 0.1-second loops. UpdateDrinkQuantity refreshes the labels, and
 * CheckDrinkQueue turns queued presses into one-second BuyDrink jobs, one at a time.
 * drinkQueueLength, ingredientQuantity and isCreating are shared by all of these. Drag events
 * create and move drinkObj, and DragEnded and OnDrinkFinish remove it.
 */
using UnityEngine;
using System.Collections;

public class DrinkSlots : MonoBehaviour {


	public GameObject quantityLabel;
	public GameObject queueQuantityLabel;
	public GameObject Lid;

	public tk2dTextMesh quantityTextMesh;

	public bool updateQuantityIsRunning;
	public bool checkQueueIsRunning;

	GameObject drink;
	GameObject drinkObj;
	public int ingredientQuantity;
	public GameObject productImage;

	public bool ingredientIsCreated;
	public bool isDraggingIngredient;
	public bool slotIsPressed;

	public GameObject rackController;

	public int slotNumber;

	private int ingredientDragIndex = -1;

	tk2dSprite sprite;
	string spriteName;

	private bool isCreating;

	private int drinkQueueLength;

	// Use this for initialization
	void Start () {

		bool inactiveSlot = false;
		// Chapter 0 opens slots 0–3, chapter 1 opens slots 0–4 and chapter 2 opens slots 0–5;
		// other chapters lock no slot here.
		if (slotNumber > 3 && SingletonMonoBehaviour<LevelData>.Instance.chapter == 0) {
			inactiveSlot = true;
		}
		else if (slotNumber > 4 && SingletonMonoBehaviour<LevelData>.Instance.chapter == 1) {
			inactiveSlot = true;
		}
		else if (slotNumber > 5 && SingletonMonoBehaviour<LevelData>.Instance.chapter == 2) {
			inactiveSlot = true;
		}

		if (inactiveSlot){
			gameObject.collider.enabled = false;
			quantityLabel.active = false;
			queueQuantityLabel.active = false;
			Lid.active = true;
		}
		else{
			


			// Built from the recipe name at this slot's index, lower-cased, and reused for every
			// drink dragged from this slot.
			spriteName = "drink_"+SingletonMonoBehaviour<RecipeController>.Instance.drinkNameArray[slotNumber];
			spriteName = spriteName.ToLower();


			sprite =  productImage.GetComponent<tk2dSprite>();
			sprite.spriteId = sprite.GetSpriteIdByName(spriteName);
			drink = Resources.Load("Drinks/Drinks") as GameObject;
			quantityTextMesh = quantityLabel.GetComponent<tk2dTextMesh>();
			
			CoroutineManager.StartCoroutine(UpdateDrinkQuantity());
			CoroutineManager.StartCoroutine(CheckDrinkQueue());
		}
	}

	void OnEnable(){
		Gesture.onMouse1DownE += Pressed;
		Gesture.onTouchDownE += Pressed;
		Gesture.onMouse1UpE += Unpressed;
		Gesture.onTouchUpE += Unpressed;
		Gesture.onDraggingStartE += OnDraggingStart;
		Gesture.onDraggingE += OnDragging;
		Gesture.onDraggingEndE += OnDraggingEnd;
		EventsManager.onDrinkFinishProcessingE += OnDrinkFinish;
		// An open slot enabled again after Start has loaded its drink restarts both loops that
		// OnDisable ended.
		if (drink){
			CoroutineManager.StartCoroutine(UpdateDrinkQuantity());
			CoroutineManager.StartCoroutine(CheckDrinkQueue());
		}
	}

	void OnDisable(){
		Gesture.onMouse1DownE -= Pressed;
		Gesture.onTouchDownE -= Pressed;
		Gesture.onMouse1UpE -= Unpressed;
		Gesture.onTouchUpE -= Unpressed;
		Gesture.onDraggingStartE -= OnDraggingStart;
		Gesture.onDraggingE -= OnDragging;
		Gesture.onDraggingEndE -= OnDraggingEnd;
		EventsManager.onDrinkFinishProcessingE -= OnDrinkFinish;
		// Clearing these flags ends both while loops at their next check.
		updateQuantityIsRunning = false;
		checkQueueIsRunning = false;
	}

	void Pressed(Vector2 pos)
	{
		Ray ray = Camera.main.ScreenPointToRay(pos);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, Mathf.Infinity))
		{
			if(!ingredientIsCreated  && hit.collider.gameObject == gameObject && !SingletonMonoBehaviour<LevelController>.Instance.gameIsPaused )
			{
				slotIsPressed = true;
			}
		}
	}

	void Unpressed(Vector2 pos){
		// A press released without starting a drag queues one drink.
		if (!isDraggingIngredient && slotIsPressed && !SingletonMonoBehaviour<LevelController>.Instance.gameIsPaused) {
			ingredientIsCreated = false;
			slotIsPressed = false;
			// Queue plus stock is capped at 3: with 2 in stock and none queued, the queue becomes
			// 1, but a second press adds nothing.
			if(drinkQueueLength + ingredientQuantity < 3){
				drinkQueueLength++;
			}
			Debug.Log (drinkQueueLength);
		}
	}

	void OnDraggingStart(DragInfo dragInfo){
		Ray ray = Camera.main.ScreenPointToRay(dragInfo.pos);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, Mathf.Infinity)){
			// Dragging out needs stock and no drink in production. The drink is placed at depth
			// 175 under the touch and keeps this slot so it can lower the stock when served.
			if(!ingredientIsCreated  && hit.collider.gameObject == gameObject  && ingredientQuantity > 0 && !isCreating && !SingletonMonoBehaviour<LevelController>.Instance.gameIsPaused){
				Vector3 objPos = Camera.main.ScreenToWorldPoint(new Vector3(dragInfo.pos.x, dragInfo.pos.y, 175));
				drinkObj = Instantiate(drink, objPos, transform.rotation) as GameObject;
				drinkObj.GetComponent<Drink>().drinkName = SingletonMonoBehaviour<RecipeController>.Instance.drinkNameArray[slotNumber];
				drinkObj.GetComponent<tk2dSprite>().spriteId = drinkObj.GetComponent<tk2dSprite>().GetSpriteIdByName(spriteName);
				drinkObj.GetComponent<Drink>().drinkSlot = gameObject;

				ingredientIsCreated = true;
				isDraggingIngredient = true;
				ObjToCursor(dragInfo);
				// Stores the touch index so OnDragging and OnDraggingEnd ignore other fingers.
				ingredientDragIndex = dragInfo.index;
				slotIsPressed = false;
			}
		}
	}
	
	void OnDragging(DragInfo dragInfo){
		if(isDraggingIngredient && dragInfo.index == ingredientDragIndex){
			ObjToCursor(dragInfo);
		}
	}

	void ObjToCursor(DragInfo dragInfo){
		Vector3 objPos = Camera.main.ScreenToWorldPoint(new Vector3(dragInfo.pos.x, dragInfo.pos.y, 175));
		if(drinkObj != null){
			drinkObj.transform.position = objPos;
		}
	}

	void OnDraggingEnd(DragInfo dragInfo){
		if(isDraggingIngredient && dragInfo.index == ingredientDragIndex){
			CoroutineManager.StartCoroutine(DragEnded());
			isDraggingIngredient = false;
			ingredientDragIndex = -1;
		}
	}

	IEnumerator DragEnded(){
		Debug.Log ("masuk sini cukimai");
		// Drink instances react to this event first; after 0.1 s any drink object still left is
		// destroyed.
		EventsManager.OnDrinkDragEnd ();
		yield return new CoroutineManager.WaitForSeconds(0.1f);
		if(drinkObj != null){
			Destroy(drinkObj.gameObject);
		}
		ingredientIsCreated = false;
	}

	IEnumerator UpdateDrinkQuantity() {
		updateQuantityIsRunning = true;
		while(updateQuantityIsRunning) {
			quantityTextMesh.text = ingredientQuantity.ToString();
			quantityTextMesh.Commit();

			queueQuantityLabel.GetComponent<tk2dTextMesh>().text = drinkQueueLength.ToString();
			queueQuantityLabel.GetComponent<tk2dTextMesh>().Commit();

			// The queue label appears only when more than one drink is queued; CheckDrinkQueue
			// hides it again.
			if (drinkQueueLength > 1){
				queueQuantityLabel.active = true;
			}
			yield return new CoroutineManager.WaitForSeconds(0.1f);
		}
	}

	IEnumerator BuyDrink(){
		// Each job waits one second, then moves one drink from queue to stock and clears
		// isCreating so the next job can start.
		yield return new CoroutineManager.WaitForSeconds(1);
		ingredientQuantity++;
		drinkQueueLength--;
		isCreating = false;
		// On level index 0 this also tells the tutorial that a drink was made.
		if(SingletonMonoBehaviour<LevelData>.Instance.levelIndex == 0){
			SingletonMonoBehaviour<TutorialController>.Instance.drinkHasCreated = true;
		}
	}

	void OnDrinkFinish(){
		if(drinkObj){
			Destroy(drinkObj);
			ingredientIsCreated = false;
		}
	}

	IEnumerator CheckDrinkQueue(){
		checkQueueIsRunning = true;
		while(checkQueueIsRunning) {
			// Starts at most one job per tick and only when none is running, so queued drinks are
			// made one after another.
			if(drinkQueueLength > 0 && !isCreating){
				GameObject loadingBarPrefab = Resources.Load("UI/LoadingBar") as GameObject;
				// The bar sits 50 units above the slot and 30 lower on z, and is parented so it
				// moves with the slot.
				Vector3 barPos = new Vector3(transform.position.x ,transform.position.y + 50 ,transform.position.z - 30);
				GameObject loadingBar = Instantiate(loadingBarPrefab, barPos, transform.rotation) as GameObject;
				loadingBar.transform.parent = gameObject.transform;
				loadingBar.GetComponent<LoadingBarController>().StartLoading(1);

				
				isCreating = true;
				Lid.active = true;
				CoroutineManager.StartCoroutine(BuyDrink());

				AudioController.Play("make_drink");
			}
			if(!isCreating || drinkQueueLength == 1 || drinkQueueLength == 0){
				queueQuantityLabel.active = false;
			}
			// The lid stays down while a drink is being made or drinks are still queued.
			if(!isCreating && drinkQueueLength == 0){
				Lid.active = false;
			}
			yield return new CoroutineManager.WaitForSeconds(0.1f);
		}
	}
}
