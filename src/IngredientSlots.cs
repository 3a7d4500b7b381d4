/*
 * Runs one ingredient slot: it sets up its sprite and prefab from the chapter's ingredient list,
 * spawns an ingredient on press and lets the player drag it. A release without a drag destroys the
 * object, and a drag moves it with the finger whose index was stored. At drag end, DragEnded
 * announces the drop, removes the object after 0.1 s and refreshes the rack sprite from
 * ingredientQuantity. Slots 0–5 are racks with stock sprites; slots above 5 have a lid that opens
 * when play or the tutorial starts.
 */
using UnityEngine;
using System.Collections;

public class IngredientSlots : MonoBehaviour {

	public int ingredientID;
	GameObject levelController;
	LevelController lvlController;
	GameObject ingredient;
	GameObject ingredientObj;
	public int ingredientQuantity;
	public GameObject lid;
	public GameObject soupAnim;

	private bool ingredientIsCreated;
	private bool isDraggingIngredient;
	private bool slotIsPressed;

	public GameObject rackController;

	public int slotNumber;

	private int ingredientDragIndex = -1;

	tk2dSprite sprite;
	string spriteName;

	void Awake(){
		levelController = GameObject.FindGameObjectWithTag("GameController");
		lvlController = levelController.GetComponent<LevelController>();
	}
	
	void OnEnable(){
		Gesture.onMouse1DownE += Pressed;
		Gesture.onTouchDownE += Pressed;
		Gesture.onMouse1UpE += Unpressed;
		Gesture.onTouchUpE += Unpressed;
		Gesture.onDraggingStartE += OnDraggingStart;
		Gesture.onDraggingE += OnDragging;
		Gesture.onDraggingEndE += OnDraggingEnd;
		EventsManager.onStartSpawnE += OnStartGame;
		EventsManager.onTutorialStartE += OnStartGame;
	}

	void OnDisable(){
		Gesture.onMouse1DownE -= Pressed;
		Gesture.onTouchDownE -= Pressed;
		Gesture.onMouse1UpE -= Unpressed;
		Gesture.onTouchUpE -= Unpressed;
		Gesture.onDraggingStartE -= OnDraggingStart;
		Gesture.onDraggingE -= OnDragging;
		Gesture.onDraggingEndE -= OnDraggingEnd;
		EventsManager.onStartSpawnE -= OnStartGame;
		EventsManager.onTutorialStartE -= OnStartGame;
	}

	void OnStartGame(){
		// A slot above 5 with an ingredient in this chapter slides its lid up 50 units, fades it
		// from alpha 1 to 0 over half a second and then hides it; one without an ingredient just
		// stops taking touches.
		if (slotNumber > 5 && lid && SingletonMonoBehaviour<RecipeController>.Instance.ingredientList[SingletonMonoBehaviour<LevelData>.Instance.chapter][slotNumber] != -1){
			iTween.MoveBy(lid,iTween.Hash("y", 50f, "time", 0.5f));
			iTween.ValueTo(lid , iTween.Hash("from",1f, "to", 0f, "time", 0.5f, "onupdate", "Fading", "onupdatetarget", gameObject, "oncompletetarget", gameObject, "oncomplete", "DeactivateSoupLid"));
		}
		else if (slotNumber > 5 && lid && SingletonMonoBehaviour<RecipeController>.Instance.ingredientList[SingletonMonoBehaviour<LevelData>.Instance.chapter][slotNumber] == -1){
			gameObject.collider.enabled = false;
		}
	}

	// Use this for initialization
	void Start () {
		// Every slot starts at 10, so the first sprite name ends in 10.
		ingredientQuantity = 10;

		if(slotNumber < 6){
			if(SingletonMonoBehaviour<RecipeController>.Instance.ingredientList[SingletonMonoBehaviour<LevelData>.Instance.chapter][slotNumber] == -1){
				gameObject.active = false;
			}
			else{
				ingredientID = SingletonMonoBehaviour<RecipeController>.Instance.ingredientList[SingletonMonoBehaviour<LevelData>.Instance.chapter][slotNumber];
				string ingredientName = SingletonMonoBehaviour<RecipeController>.Instance.ingredientArray[ingredientID].ToLower();
				if(ingredientName == "kobe"){
					ingredientName = ingredientName + "_beef";
				}
				// Slot 2 holding Kobe gives rack_3_kobe_beef, and the sprite looked up is
				// rack_3_kobe_beef10.
				spriteName = "rack_"+(slotNumber + 1) +"_" + ingredientName;
				spriteName = spriteName.ToLower();

				sprite =  gameObject.GetComponent<tk2dSprite>();
				sprite.spriteId = sprite.GetSpriteIdByName(spriteName + ingredientQuantity.ToString());
				Debug.Log ("sprite name " + spriteName + ingredientQuantity.ToString());
			}
		}
		else if(SingletonMonoBehaviour<RecipeController>.Instance.ingredientList[SingletonMonoBehaviour<LevelData>.Instance.chapter][slotNumber] == -1 && soupAnim){
			soupAnim.active = false;
			gameObject.collider.enabled = false; 
		}
		// Slots above 5 never set ingredientID from the list, so they load the prefab for the
		// inspector's ingredientID.
		ingredient = Resources.Load("Ingredients/" + SingletonMonoBehaviour<RecipeController>.Instance.ingredientArray[ingredientID]) as GameObject;
	}


	protected void Fading(float newAlpha) {
		// Receives each fade value from the iTween ValueTo above; clamping keeps the alpha within
		// 0–1.
		lid.GetComponent<tk2dSprite>().color = new Color(1.0f, 1.0f, 1.0f, Mathf.Clamp01(newAlpha));
	}
	
	protected void DeactivateSoupLid() {
		lid.active = false;
	}

	void Pressed(Vector2 pos)
	{
		Ray ray = Camera.main.ScreenPointToRay(pos);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, Mathf.Infinity))
		{
			// Unlike drink slots, the ingredient is spawned on press, at depth 240, and only with
			// stock, no open tray and no pause.
			if(!ingredientIsCreated && hit.collider.gameObject == gameObject 
					&& !SingletonMonoBehaviour<LevelController>.Instance.gameIsPaused && ingredientQuantity > 0
					&& !SingletonMonoBehaviour<LevelController>.Instance.trayIsOpened)
			{
				Vector3 objPos = Camera.main.ScreenToWorldPoint(new Vector3(pos.x, pos.y,240));
				ingredientObj = Instantiate(ingredient, objPos, transform.rotation) as GameObject;
				ingredientObj.GetComponent<Ingredients>().ingredientSlot = gameObject;

				
				// The price is one tenth of the listed price; a listed 50 gives 5.0.
				float price = SingletonMonoBehaviour<RecipeController>.Instance.ingredientPriceArray[ingredientID]/10f;
				ingredientObj.GetComponent<Ingredients>().ingredientPrice = price;
				ingredientIsCreated = true;
				
				slotIsPressed = true;


			}
		}
	}


	void Unpressed(Vector2 pos){
		if (!isDraggingIngredient && slotIsPressed) {
			// A tap without a drag discards the spawned ingredient.
			Destroy(ingredientObj.gameObject);
			ingredientIsCreated = false;
			slotIsPressed = false;
		}
	}

	void OnDraggingStart(DragInfo dragInfo){
		if(slotIsPressed){
			ObjToCursor(dragInfo);
			ingredientDragIndex = dragInfo.index;
			isDraggingIngredient = true;
			slotIsPressed = false;
		}
	}

	void OnDragging(DragInfo dragInfo){
		if(isDraggingIngredient && dragInfo.index == ingredientDragIndex){
			ObjToCursor(dragInfo);
		}
	}

	void ObjToCursor(DragInfo dragInfo){
		Vector3 objPos = Camera.main.ScreenToWorldPoint(new Vector3(dragInfo.pos.x, dragInfo.pos.y, 240));
		if(ingredientObj != null){
			ingredientObj.transform.position = objPos;
		}
	}

	void OnDraggingEnd(DragInfo dragInfo){
		if(isDraggingIngredient && dragInfo.index == ingredientDragIndex){
			CoroutineManager.StartCoroutine(DragEnded());
			Vector3 objPos = Camera.main.ScreenToWorldPoint(new Vector3(dragInfo.pos.x, dragInfo.pos.y, 240));
			if(ingredientObj != null){
				ingredientObj.transform.position = objPos;
			}
			isDraggingIngredient = false;
			ingredientDragIndex = -1;
		}
	}

	IEnumerator DragEnded(){
		// Only a ready bowl hears about the drop; the object is destroyed 0.1 s later either way.
		if(lvlController.bowlIsReady){
			EventsManager.OnIngredientDragEnd();
		}
		yield return new CoroutineManager.WaitForSeconds(0.1f);
		if(ingredientObj != null){
			Destroy(ingredientObj.gameObject);
		}
		ingredientIsCreated = false;
		checkIngredientAmount();
	}

	public void checkIngredientAmount(){
		if (slotNumber < 6) {
			// Sprites change at 10, 7, 4 and below 4; a quantity of 9 keeps the 10 sprite and 6
			// keeps the 7 sprite.
			if(ingredientQuantity == 10){
				sprite.spriteId = sprite.GetSpriteIdByName(spriteName + ingredientQuantity);
				if(!gameObject.active){
					gameObject.active = true;
				}
			}	
			else if(ingredientQuantity == 0){
				// At zero, slot 0 shows its unnumbered sprite while other racks are deactivated.
				if(slotNumber == 0){
					sprite.spriteId = sprite.GetSpriteIdByName(spriteName);
				}
				else{
					gameObject.active = false;
				}
			}
			else if(ingredientQuantity == 7 || ingredientQuantity == 4){
				sprite.spriteId = sprite.GetSpriteIdByName(spriteName + ingredientQuantity);
			}
			else if(slotNumber > 0 && ingredientQuantity < 4){
				sprite.spriteId = sprite.GetSpriteIdByName(spriteName + ingredientQuantity);
			}
		}
	}
}
