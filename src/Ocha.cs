/*
 * Runs one drink slot on the rack: it shows the drink sprite for slotNumber, redraws the remaining
 * quantity, and lets a touch drag a new drink out. OnDraggingStart raycasts the touch and, if the
 * touch hits this slot while stock remains and no drink is out, instantiates the Drinks prefab and
 * records that touch's index. OnDragging keeps the drink under that finger. OnDraggingEnd raises
 * the drag-end event and destroys the drink a moment later. The ocha boost event turns the slot
 * into an effectively unlimited supply.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ocha : MonoBehaviour
{
	public GameObject quantityLabel;
    public tk2dTextMesh quantityTextMesh;
    public bool updateQuantityIsRunning;
    public bool checkQueueIsRunning;
    
	public int ingredientQuantity = 3;
    private GameObject drink;
    private GameObject drinkObj;
    public GameObject productImage;
    
    public bool ingredientIsCreated;
    public bool isDraggingIngredient;
    public bool slotIsPressed;

    /// <summary>
    /// -1 means no touch currently owns a drink from this slot.
    /// </summary>
    int ingredientDragIndex= -1;
    public GameObject rackController;
    public int slotNumber;
    private tk2dSprite sprite;
    private string spriteName;
    private bool isCreating;
    private int drinkQueueLength;
	
	void Start ()
	{
		// Sprite names are "drink_" plus the recipe's drink name in lower case; for example, a
		// name of "Green" gives "drink_green".
		spriteName = "drink_"+SingletonMonoBehaviour<RecipeController>.Instance.drinkNameArray[slotNumber];
		spriteName = spriteName.ToLower();
        sprite = productImage.GetComponent<tk2dSprite>();
        sprite.spriteId = sprite.GetSpriteIdByName(spriteName);
        // OnEnable uses this loaded prefab being non-null as the sign that Start has already run.
        drink = Resources.Load("Drinks/Drinks") as GameObject;
        quantityTextMesh = quantityLabel.GetComponent<tk2dTextMesh>();
		CoroutineManager.StartCoroutine(UpdateDrinkQuantity());
	}
	
	void OnEnable()
    {
        Gesture.onDraggingStartE += OnDraggingStart;
        Gesture.onDraggingE += OnDragging;
        Gesture.onDraggingEndE += OnDraggingEnd;
        EventsManager.onUpdateOchaE += UpdateOcha;
        EventsManager.onDrinkFinishProcessingE += OnDrinkFinish;
        // Enabled again after Start has loaded the drink, the slot restarts the redraw loop that
        // OnDisable ended.
        if (drink)
            CoroutineManager.StartCoroutine(UpdateDrinkQuantity());
    }

    void OnDisable()
    {
        Gesture.onDraggingStartE -= OnDraggingStart;
        Gesture.onDraggingE -= OnDragging;
        Gesture.onDraggingEndE -= OnDraggingEnd;
        EventsManager.onUpdateOchaE -= UpdateOcha;
        EventsManager.onDrinkFinishProcessingE -= OnDrinkFinish;
        updateQuantityIsRunning = false;
    }

    // the drag has started, it will fire every new touch
    void OnDraggingStart(DragInfo dragInfo)
    {
        Ray ray = Camera.main.ScreenPointToRay(dragInfo.pos);
        RaycastHit hit;
        // Raycast is checked first, so hit is read only after it has been filled; the other
        // conditions are that no drink is out, stock is above zero and the game is not paused.
        if (Physics.Raycast(ray, out hit) && !ingredientIsCreated && hit.collider.gameObject == gameObject && ingredientQuantity>0 && !LevelController.Instance.gameIsPaused)
        {
            // A depth of 175 matches ObjToCursor, so the drink does not jump on the first drag
            // update.
            Vector3 worldPoint = Camera.main.ScreenToWorldPoint(new Vector3(dragInfo.pos.x, dragInfo.pos.y, 175f));
            drinkObj = Instantiate(drink, worldPoint, transform.rotation) as GameObject;
            drinkObj.GetComponent<Drink>().drinkName = SingletonMonoBehaviour<RecipeController>.Instance.drinkNameArray[slotNumber];
            drinkObj.GetComponent<tk2dSprite>().spriteId = drinkObj.GetComponent<tk2dSprite>().GetSpriteIdByName(spriteName);
            drinkObj.GetComponent<Drink>().drinkSlot = gameObject;
        	ingredientIsCreated=true;
            // Only the drag that created the drink takes its index, so a drag that missed this
            // slot, such as another finger's, cannot take the drink over.
            ObjToCursor(dragInfo);   
            ingredientDragIndex = dragInfo.index;
            isDraggingIngredient = true;
            slotIsPressed = false;
        }   
    }
    
    // the drag is going on, will fire multiple times for each touch during the drag
    void OnDragging(DragInfo dragInfo)
    {
        if (isDraggingIngredient && dragInfo.index == ingredientDragIndex)
        {
        	ObjToCursor(dragInfo);        	
        }
    }
    
    void ObjToCursor(DragInfo dragInfo)
    {
    	Vector3 worldPoint = Camera.main.ScreenToWorldPoint(new Vector3(dragInfo.pos.x, dragInfo.pos.y, 175f));
    	// Once OnDrinkFinish or DragEnded has destroyed the drink, Unity's null comparison is
    	// true, so later moves do nothing.
    	if(drinkObj!=null)
            	drinkObj.transform.position = worldPoint;
    }

    // the touch is removed
    void OnDraggingEnd(DragInfo dragInfo)
    {
        if (isDraggingIngredient && dragInfo.index == ingredientDragIndex)
        {
        	// The flags are cleared right away, so further events from this touch are ignored
        	// while the coroutine waits.
        	CoroutineManager.StartCoroutine(DragEnded());
        	
            isDraggingIngredient = false;
            
            ingredientDragIndex = -1;
        }
    }
    
    IEnumerator DragEnded()
    {
    	// The drag-end event is raised while the drink still exists, and the drink stays in the
    	// scene for 0.1 seconds before it is destroyed.
    	EventsManager.OnDrinkDragEnd();
    	yield return new CoroutineManager.WaitForSeconds(0.1f);
    	if(drinkObj!=null)
    		Destroy(drinkObj.gameObject);
    	// Clearing the flag lets the next touch create a new drink from this slot.
    	ingredientIsCreated=false;    		
    }
    
    /// <summary>
    /// Redraws the quantity every 0.1 seconds until OnDisable clears the flag; OnEnable starts it
    /// again.
    /// </summary>
    IEnumerator UpdateDrinkQuantity ()
	{
		updateQuantityIsRunning=true;
		while(updateQuantityIsRunning)
		{
			quantityTextMesh.text = ingredientQuantity.ToString();
			quantityTextMesh.Commit();
			yield return new CoroutineManager.WaitForSeconds(0.1f);
		}
		
	}
    
	void OnDrinkFinish ()
	{
		// Reacts to the finished-processing event by destroying any drink still out from this slot
		// and allowing a new one.
		if(drinkObj)
		{
			Destroy(drinkObj);
			ingredientIsCreated=false;	
		}
	}
    
    void UpdateOcha ()
    {
    	// This does nothing unless the boost is on; 99999 stands in as unlimited stock, and the
    	// count label is hidden.
    	if(LevelController.Instance.ochaBoostEnabled)
    	{
    		sprite.spriteId = sprite.GetSpriteIdByName("unlimited_ocha");
    		ingredientQuantity = 99999;
    		quantityLabel.active=false;
    	}
    	
    }
}
